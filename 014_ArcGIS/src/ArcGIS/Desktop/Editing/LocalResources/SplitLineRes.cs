namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// The strings of the split line tool, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class SplitLineRes
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Editing.SplitLineRes", typeof(SplitLineRes).Assembly));

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string OperationErrorMessage => GetResourceString("OperationErrorMessage");

        public static string OperationMessage => GetResourceString("OperationMessage");

        public static string OperationName => GetResourceString("OperationName");
    }
}
