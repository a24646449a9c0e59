namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// The strings of pasting features, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class PasteFeaturesRes
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Editing.PasteFeaturesRes", typeof(PasteFeaturesRes).Assembly));

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string PasteSpecialNoTemplate => GetResourceString("PasteSpecialNoTemplate");
    }
}
