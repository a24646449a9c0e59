/*
 * Gives the mensuration texts as static properties, each read resolving its key in the current UI
 * culture through a ResourceManager made on first use.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// The strings of mensuration, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class MensurationResources
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.MensurationResources", typeof(MensurationResources).Assembly));

        /// <summary>
        /// The culture passed is that of whichever thread reads the property, so a thread whose UI
        /// culture differs from the others gets its own culture's text.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string ImageID => GetResourceString("ImageID");

        public static string NumberOfSegments => GetResourceString("NumberOfSegments");

        public static string Report => GetResourceString("Report");

        public static string Segment => GetResourceString("Segment");

        public static string SensorModel => GetResourceString("SensorModel");

        public static string SensorName => GetResourceString("SensorName");

        public static string SourceURL => GetResourceString("SourceURL");
    }
}
