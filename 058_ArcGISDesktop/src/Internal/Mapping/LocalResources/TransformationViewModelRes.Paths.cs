namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {

    // The strings that a map's transformation path names (their resx entries hold placeholders).
    internal partial class TransformationViewModelRes {
        public static string DuplicateErrorCaption => GetResourceString("DuplicateErrorCaption");
        public static string DuplicateErrorMessage => GetResourceString("DuplicateErrorMessage");
        public static string NoVerticalCS => GetResourceString("NoVerticalCS");
        public static string SetCoordinateSystem => GetResourceString("SetCoordinateSystem");
    }
}
