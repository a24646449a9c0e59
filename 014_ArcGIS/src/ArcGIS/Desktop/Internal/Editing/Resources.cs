namespace ArcGIS.Desktop.Internal.Editing
{
    /// <summary>
    /// The editing strings shared by its views (the column header's yes and no), looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Internal.Editing.Resources", typeof(Resources).Assembly));

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string Yes => GetResourceString("Yes");

        public static string No => GetResourceString("No");
    }
}
