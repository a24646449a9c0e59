/*
 * Supplies the search views' status texts from the assembly's SearchViewsRes resources, building
 * the ResourceManager the first time any text is asked for.
 */
namespace ArcGIS.Desktop.Search.Views
{
    /// <summary>
    /// The search views strings, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class SearchViewsRes
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The manager is created lazily without a lock. Two threads racing here may each build
        /// one, and the last one assigned is kept; both read the same base name and assembly.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Search.Views.SearchViewsRes", typeof(SearchViewsRes).Assembly));

        /// <summary>
        /// Each lookup uses the calling thread's current UI culture, so the same property can give
        /// different text on different threads. A key that is not found gives null.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string StatusCancelled => GetResourceString("StatusCancelled");

        public static string StatusDone => GetResourceString("StatusDone");

        public static string StatusIndexing => GetResourceString("StatusIndexing");

        public static string StatusNotStarted => GetResourceString("StatusNotStarted");

        public static string StatusStopped => GetResourceString("StatusStopped");
    }
}
