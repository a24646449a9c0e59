/*
 * Gives the PRTPlanarize topology fix its name, progress message, error message and cancel text
 * from embedded resources. Each string is read on demand through one lazily created manager.
 */
namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// The strings of the topology fixes, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class TopologyFixRes
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Editing.TopologyFixRes", typeof(TopologyFixRes).Assembly));

        /// <summary>
        /// Returns null for a key that neither the neutral resources nor any applicable culture
        /// has, so a missing entry shows as no text rather than as an error.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string PRTPlanarizeName => GetResourceString("PRTPlanarizeName");

        public static string PRTPlanarizeOpErrorMessage => GetResourceString("PRTPlanarizeOpErrorMessage");

        public static string PRTPlanarizeOpMessage => GetResourceString("PRTPlanarizeOpMessage");

        public static string PRTPlanarizeOpProgressorCancel => GetResourceString("PRTPlanarizeOpProgressorCancel");
    }
}
