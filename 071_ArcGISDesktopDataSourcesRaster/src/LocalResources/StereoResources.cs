/*
 * Returns the stereo mapping texts through static properties, each resolving its own key for the
 * calling thread's UI culture with a ResourceManager that the first read creates.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// The strings of stereo mapping, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class StereoResources
    {
        /// <summary>
        /// Shared by all properties; null only before the first read.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.StereoResources", typeof(StereoResources).Assembly));

        /// <summary>
        /// If the UI culture is ja-JP and only the neutral resources contain Gamma, then Gamma
        /// returns the neutral text.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string AddDemMsg => GetResourceString("AddDemMsg");

        public static string BlueBandID => GetResourceString("BlueBandID");

        public static string Brightness => GetResourceString("Brightness");

        public static string Contrast => GetResourceString("Contrast");

        public static string DRA => GetResourceString("DRA");

        public static string Gamma => GetResourceString("Gamma");

        public static string GreenBandID => GetResourceString("GreenBandID");

        public static string MinMax => GetResourceString("MinMax");

        /// <summary>
        /// MinMax, PercentMinMax, StdDev and None each pair with a separate Desc key, so a name and
        /// its description are translated and fall back independently.
        /// </summary>
        public static string MinMaxDesc => GetResourceString("MinMaxDesc");

        public static string NoHistogram => GetResourceString("NoHistogram");

        /// <summary>
        /// This None is read from this class's resource file, apart from
        /// OrthoMappingResources.None.
        /// </summary>
        public static string None => GetResourceString("None");

        public static string NoneStretchDesc => GetResourceString("NoneStretchDesc");

        public static string PercentMinMax => GetResourceString("PercentMinMax");

        public static string PercentMinMaxDesc => GetResourceString("PercentMinMaxDesc");

        public static string RedBandID => GetResourceString("RedBandID");

        public static string Reset => GetResourceString("Reset");

        public static string StdDev => GetResourceString("StdDev");

        public static string StdDevDesc => GetResourceString("StdDevDesc");
    }
}
