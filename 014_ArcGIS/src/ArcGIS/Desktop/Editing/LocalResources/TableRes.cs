/*
 * Provides the attribute table's paste, navigation and scrollbar scanning texts. Every property
 * calls the same lookup with its key, and that lookup goes through one manager created at the
 * first read.
 */
namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// The strings of the attribute table, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class TableRes
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The name passed must equal the base name of the embedded resource; the resources are
        /// looked for in this class's assembly and its satellite assemblies.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Editing.TableRes", typeof(TableRes).Assembly));

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string GotoToLastRecordMessage => GetResourceString("GotoToLastRecordMessage");

        public static string PasteOperationCancel => GetResourceString("PasteOperationCancel");

        public static string PasteOperationError => GetResourceString("PasteOperationError");

        public static string PasteOperationName => GetResourceString("PasteOperationName");

        public static string PasteOperationProgress => GetResourceString("PasteOperationProgress");

        public static string PasteOperationStatusClipboard => GetResourceString("PasteOperationStatusClipboard");

        public static string PasteOperationWarning => GetResourceString("PasteOperationWarning");

        public static string ScrollbarScanning => GetResourceString("ScrollbarScanning");

        /// <summary>
        /// Strings come back exactly as they are stored, and any placeholders in them are left for
        /// the caller to fill.
        /// </summary>
        public static string ScrollbarScanningFmt => GetResourceString("ScrollbarScanningFmt");

        public static string ScrollbarScanningHorzFmt => GetResourceString("ScrollbarScanningHorzFmt");
    }
}
