/*
 * Typed access to the georeferencing strings. Each property asks one shared ResourceManager for
 * its key in the thread's current UI culture.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// The strings of georeferencing, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class GeoreferencingResources
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The manager is created on the first property read and reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.GeoreferencingResources", typeof(GeoreferencingResources).Assembly));

        /// <summary>
        /// The culture is read on each call, so a changed UI culture shows on the next read. A key
        /// absent from the resources gives null.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string FileExists => GetResourceString("FileExists");

        public static string InvalidWorkspace => GetResourceString("InvalidWorkspace");

        public static string Location => GetResourceString("Location");
    }
}
