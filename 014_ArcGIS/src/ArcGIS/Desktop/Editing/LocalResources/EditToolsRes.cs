/*
 * Serves the editing tools' labels, tooltips and operation names from embedded resources. Each
 * property passes its key to one lookup, which goes through a manager created on the first read
 * and kept afterward. No string is cached, so each read reflects the thread's UI culture at that
 * moment.
 */
namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// The strings of the editing tools, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class EditToolsRes
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// Built lazily by the null-coalescing assignment, so no resource manager exists until some
        /// property is read.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Editing.EditToolsRes", typeof(EditToolsRes).Assembly));

        /// <summary>
        /// The lookup falls back from the specific culture to its parent and then to the neutral
        /// resources; a key that is absent from all of them yields null.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string CurrentZConstantLabel => GetResourceString("CurrentZConstantLabel");

        public static string CurrentZConstantTooltipBody => GetResourceString("CurrentZConstantTooltipBody");

        public static string CurrentZConstantTooltipHeader => GetResourceString("CurrentZConstantTooltipHeader");

        public static string CurrentZManageLabel => GetResourceString("CurrentZManageLabel");

        public static string CurrentZNoneLabel => GetResourceString("CurrentZNoneLabel");

        public static string CurrentZNoneTooltipBody => GetResourceString("CurrentZNoneTooltipBody");

        public static string CurrentZNoneTooltipHeader => GetResourceString("CurrentZNoneTooltipHeader");

        public static string CurrentZSurfaceLabel => GetResourceString("CurrentZSurfaceLabel");

        public static string CurrentZSurfaceTooltipBody => GetResourceString("CurrentZSurfaceTooltipBody");

        public static string CurrentZSurfaceTooltipHeader => GetResourceString("CurrentZSurfaceTooltipHeader");

        public static string ValidateAllOperationName => GetResourceString("ValidateAllOperationName");

        public static string ValidateExtentOperationName => GetResourceString("ValidateExtentOperationName");

        public static string ValidatingMessage => GetResourceString("ValidatingMessage");
    }
}
