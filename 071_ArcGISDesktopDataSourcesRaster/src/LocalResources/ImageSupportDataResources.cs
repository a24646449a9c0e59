/*
 * Provides the texts of the image support data viewer, its error messages among them, as static
 * properties. Every property forwards a fixed key to GetResourceString, which resolves it against
 * the current UI culture through one lazily built ResourceManager.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// The strings of the image support data viewer, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class ImageSupportDataResources
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The lookup is tied to this class's assembly and to the literal base name. If no matching
        /// embedded resource can be found even for the neutral culture, the lookup throws
        /// MissingManifestResourceException instead of returning null.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.ImageSupportDataResources", typeof(ImageSupportDataResources).Assembly));

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string Detail => GetResourceString("Detail");

        public static string IsdIsEmptyOrDoesNotExistErrorMessage => GetResourceString("IsdIsEmptyOrDoesNotExistErrorMessage");

        public static string LoadIsdErrorMessage => GetResourceString("LoadIsdErrorMessage");

        public static string LoadIsdNodeDetailsErrorMessage => GetResourceString("LoadIsdNodeDetailsErrorMessage");

        public static string LoadXsltErrorMessage => GetResourceString("LoadXsltErrorMessage");

        public static string Loading => GetResourceString("Loading");

        public static string NoDescriptionAvailable => GetResourceString("NoDescriptionAvailable");

        public static string NoLayerSelectedMessage => GetResourceString("NoLayerSelectedMessage");

        public static string NoResultsFound => GetResourceString("NoResultsFound");

        public static string SaveDataAsBinary => GetResourceString("SaveDataAsBinary");

        public static string SaveDataAsText => GetResourceString("SaveDataAsText");

        public static string SaveJson => GetResourceString("SaveJson");

        public static string SaveXml => GetResourceString("SaveXml");

        /// <summary>
        /// Each key literal repeats its property name, and the two must be kept identical by hand.
        /// A mismatch still compiles and only shows at run time as a null text.
        /// </summary>
        public static string Searching => GetResourceString("Searching");
    }
}
