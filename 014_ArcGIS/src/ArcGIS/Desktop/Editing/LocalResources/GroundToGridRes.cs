namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// The strings of the ground to grid corrections, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class GroundToGridRes
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Editing.GroundToGridRes", typeof(GroundToGridRes).Assembly));

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string G2GSplitButtonDisabledTip => GetResourceString("G2GSplitButtonDisabledTip");

        public static string G2GSplitButtonTipDescription => GetResourceString("G2GSplitButtonTipDescription");

        public static string G2GSplitButtonTipHeader => GetResourceString("G2GSplitButtonTipHeader");
    }
}
