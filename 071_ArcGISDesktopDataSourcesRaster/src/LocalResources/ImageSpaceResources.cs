/*
 * Hands out the image space texts as static properties, each a lookup of its own key in the
 * calling thread's UI culture through a manager that is created on first use and then reused.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// The strings of image space, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class ImageSpaceResources
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The first read builds the manager and stores it in the field above, and later reads
        /// return the stored one.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.ImageSpaceResources", typeof(ImageSpaceResources).Assembly));

        /// <summary>
        /// The culture is read again on every property access, so switching CurrentUICulture takes
        /// effect on the next read. A key absent at every culture level returns null, not an
        /// exception.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string AcquisitionDate => GetResourceString("AcquisitionDate");

        public static string AcquisitionTime => GetResourceString("AcquisitionTime");

        public static string AverageZ => GetResourceString("AverageZ");

        public static string Classification => GetResourceString("Classification");

        public static string DataSource => GetResourceString("DataSource");

        public static string EmptyHudMessage => GetResourceString("EmptyHudMessage");

        public static string FocusedImage => GetResourceString("FocusedImage");

        public static string NIIRS => GetResourceString("NIIRS");

        public static string Obliquity => GetResourceString("Obliquity");

        public static string TimeSinceAcquisition => GetResourceString("TimeSinceAcquisition");

        public static string UTC => GetResourceString("UTC");
    }
}
