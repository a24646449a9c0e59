/*
 * Each property reads one string from the embedded resources when it is called; the resource
 * manager behind them is made on the first read and kept for the life of the class, so later reads
 * reuse it.
 */
namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// The strings of the create features pane, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class CreateFeaturesRes
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The base name must match the name of the embedded resource in this assembly, or the
        /// first lookup throws instead of returning a string.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Editing.CreateFeaturesRes", typeof(CreateFeaturesRes).Assembly));

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string LayerTypeNotSupported => GetResourceString("LayerTypeNotSupported");

        public static string MarkedNotEditable => GetResourceString("MarkedNotEditable");

        /// <summary>
        /// Combined messages are separate resources with their own keys; they are not built by
        /// joining the shorter ones.
        /// </summary>
        public static string MarkedNotEditableMarkedNotVisible => GetResourceString("MarkedNotEditableMarkedNotVisible");

        public static string MarkedNotEditableMarkedNotVisibleNoTemplates => GetResourceString("MarkedNotEditableMarkedNotVisibleNoTemplates");

        public static string MarkedNotEditableNoTemplates => GetResourceString("MarkedNotEditableNoTemplates");

        public static string MarkedNotVisible => GetResourceString("MarkedNotVisible");

        public static string MarkedNotVisibleNoTemplates => GetResourceString("MarkedNotVisibleNoTemplates");

        public static string NoTemplates => GetResourceString("NoTemplates");
    }
}
