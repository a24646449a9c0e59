namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// The strings of the attributes pane, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class AttributesRes
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Editing.AttributesRes", typeof(AttributesRes).Assembly));

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string Attributes => GetResourceString("Attributes");

        public static string Custom => GetResourceString("Custom");

        public static string LayerDisplayExprFormat => GetResourceString("LayerDisplayExprFormat");
    }
}
