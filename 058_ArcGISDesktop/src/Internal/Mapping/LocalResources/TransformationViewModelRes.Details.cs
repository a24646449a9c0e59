/*
 * Gives the transformation details window its labels as static read-only properties. Each getter
 * passes GetResourceString a key string and returns whatever it gives back. Being
 * expression-bodied, each property does that lookup again on every read, so nothing is cached
 * here.
 */
namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {

    // The strings that the datum transformation details window names (their resx entries hold placeholders).
    internal partial class TransformationViewModelRes {
        /// <summary>
        /// The lookup goes by the quoted key, not by the property's name, so a property can be
        /// renamed freely while its key must keep matching the resource entry's name.
        /// </summary>
        public static string TransformationDetailUndefined => GetResourceString("TransformationDetailUndefined");
        public static string TransformationDetailsAccuracy => GetResourceString("TransformationDetailsAccuracy");
        public static string TransformationDetailsAreaOfUse => GetResourceString("TransformationDetailsAreaOfUse");
        /// <summary>
        /// The key keeps the property's spelling, "Botton"; changing one without the other breaks
        /// the pairing the lookup relies on.
        /// </summary>
        public static string TransformationDetailsAreaOfUseBotton => GetResourceString("TransformationDetailsAreaOfUseBotton");
        public static string TransformationDetailsAreaOfUseLeft => GetResourceString("TransformationDetailsAreaOfUseLeft");
        public static string TransformationDetailsAreaOfUseRight => GetResourceString("TransformationDetailsAreaOfUseRight");
        public static string TransformationDetailsAreaOfUseTop => GetResourceString("TransformationDetailsAreaOfUseTop");
        public static string TransformationDetailsAuthority => GetResourceString("TransformationDetailsAuthority");
        public static string TransformationDetailsDirection => GetResourceString("TransformationDetailsDirection");
        public static string TransformationDetailsInputGCS => GetResourceString("TransformationDetailsInputGCS");
        public static string TransformationDetailsInputVCS => GetResourceString("TransformationDetailsInputVCS");
        public static string TransformationDetailsMethod => GetResourceString("TransformationDetailsMethod");
        public static string TransformationDetailsOutputGCS => GetResourceString("TransformationDetailsOutputGCS");
        public static string TransformationDetailsOutputVCS => GetResourceString("TransformationDetailsOutputVCS");
        public static string TransformationDetailsPath => GetResourceString("TransformationDetailsPath");
        public static string TransformationDetailsSourceGCS => GetResourceString("TransformationDetailsSourceGCS");
        public static string TransformationDetailsSourceVCS => GetResourceString("TransformationDetailsSourceVCS");
        /// <summary>
        /// The Traget spelling appears in both the name and the key here and on the next line, so a
        /// rename must leave the key matching the entry.
        /// </summary>
        public static string TransformationDetailsTragetGCS => GetResourceString("TransformationDetailsTragetGCS");
        public static string TransformationDetailsTragetVCS => GetResourceString("TransformationDetailsTragetVCS");
        public static string TransformationDetailsWKID => GetResourceString("TransformationDetailsWKID");
        /// <summary>
        /// Forward and Reverse are the two direction values, shown next to the
        /// TransformationDetailsDirection label.
        /// </summary>
        public static string TransformationDirectionForward => GetResourceString("TransformationDirectionForward");
        public static string TransformationDirectionReverse => GetResourceString("TransformationDirectionReverse");
        public static string TransformationStepFormat => GetResourceString("TransformationStepFormat");
    }
}
