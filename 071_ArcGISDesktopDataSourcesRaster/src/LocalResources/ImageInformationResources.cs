/*
 * Serves the image information pane's texts as static string properties, each passing its own key
 * to GetResourceString. GetResourceString asks one shared ResourceManager for that key in the
 * calling thread's current UI culture at the moment of the read. No text is cached in this class,
 * so a change of UI culture shows on the next read, and no call has to come first.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// The strings of the image information pane, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class ImageInformationResources
    {
        /// <summary>
        /// Stays null until the first property read, then holds the one manager every property
        /// uses.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The base name is a literal string and the assembly is the one holding this class, so the
        /// embedded resource must keep exactly this namespace-qualified name. Renaming the class or
        /// namespace alone does not change what is looked up.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.ImageInformationResources", typeof(ImageInformationResources).Assembly));

        /// <summary>
        /// Culture fallback works like this: for a thread in fr-CA the lookup tries fr-CA, then fr,
        /// then the neutral resources. A key found in none of them gives null rather than an
        /// exception.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string DMS => GetResourceString("DMS");

        public static string DaysAgo => GetResourceString("DaysAgo");

        public static string Decimal => GetResourceString("Decimal");

        public static string Delete => GetResourceString("Delete");

        public static string DeletePointTooltip => GetResourceString("DeletePointTooltip");

        public static string Format => GetResourceString("Format");

        public static string GSDXY => GetResourceString("GSDXY");

        public static string HeightDomain => GetResourceString("HeightDomain");

        public static string ImageDomain => GetResourceString("ImageDomain");

        public static string ImageXY => GetResourceString("ImageXY");

        public static string MGRS => GetResourceString("MGRS");

        public static string MetersAbbreviation => GetResourceString("MetersAbbreviation");

        public static string NoDataValue => GetResourceString("NoDataValue");

        public static string NoSensorModelTerm => GetResourceString("NoSensorModelTerm");

        public static string NorthAngle => GetResourceString("NorthAngle");

        public static string SensorMode => GetResourceString("SensorMode");

        public static string SensorType => GetResourceString("SensorType");

        public static string SpatialReference => GetResourceString("SpatialReference");

        public static string TrackCursor => GetResourceString("TrackCursor");

        public static string TrackCursorModeTip => GetResourceString("TrackCursorModeTip");

        public static string UTM => GetResourceString("UTM");

        public static string UpAngle => GetResourceString("UpAngle");

        public static string ViewerXY => GetResourceString("ViewerXY");

        public static string ZoomTo => GetResourceString("ZoomTo");

        public static string ZoomToPointTooltip => GetResourceString("ZoomToPointTooltip");
    }
}
