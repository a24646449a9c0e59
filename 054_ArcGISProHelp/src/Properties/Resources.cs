/*
 * Exposes the help viewer's localized strings as static properties; each one passes its key to
 * GetResourceString, which looks it up through one lazily built ResourceManager in the current
 * thread's UI culture at the moment of reading.
 */
namespace ArcGIS.Pro.Help.Properties
{
    /// <summary>
    /// The help viewer's strings, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Stays null until ResourceManager is first read, then holds the manager for reuse.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// Builds the manager on first read over the resources named
        /// ArcGIS.Pro.Help.Properties.Resources in this assembly, then returns the cached one.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Pro.Help.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// Reads the culture on each call, so a change to CurrentUICulture affects the next lookup;
        /// GetString falls back through parent cultures and yields null when no culture has the
        /// key.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        /// <summary>
        /// These properties hold no cached text; every read performs a fresh lookup.
        /// </summary>
        public static string CollapseAll => GetResourceString("CollapseAll");

        public static string DeleteBookmark => GetResourceString("DeleteBookmark");

        public static string DeleteBookmarkConfirmation => GetResourceString("DeleteBookmarkConfirmation");

        public static string DeleteNote => GetResourceString("DeleteNote");

        public static string DeleteNoteConfirmation => GetResourceString("DeleteNoteConfirmation");

        public static string ExpandAll => GetResourceString("ExpandAll");

        public static string HideTOC => GetResourceString("HideTOC");

        public static string InstalledLanguage => GetResourceString("InstalledLanguage");

        public static string InvalidInstall => GetResourceString("InvalidInstall");

        public static string LanguageMenu => GetResourceString("LanguageMenu");

        public static string NoResults => GetResourceString("NoResults");

        public static string ParseError => GetResourceString("ParseError");

        public static string SearchCount => GetResourceString("SearchCount");

        public static string SearchError => GetResourceString("SearchError");

        public static string ShowTOC => GetResourceString("ShowTOC");

        public static string SimplifiedChinese => GetResourceString("SimplifiedChinese");

        public static string Title => GetResourceString("Title");

        public static string VersionCheckTitle => GetResourceString("VersionCheckTitle");
    }
}
