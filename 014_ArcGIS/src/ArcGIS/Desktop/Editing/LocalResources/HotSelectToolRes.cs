/*
 * Supplies the text for the split and cut tools: button and selection tooltips, control names,
 * selection status texts, and error and operation messages. Each property forwards its own key to
 * a single lookup that goes through a manager made on first use. Adding a string therefore means
 * adding both a resource entry and a property with the matching key.
 */
namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// The strings of the split and cut tools that select as they go, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class HotSelectToolRes
    {
        /// <summary>
        /// Shared by every property of this class, and null until the first string is requested.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Editing.HotSelectToolRes", typeof(HotSelectToolRes).Assembly));

        /// <summary>
        /// The culture is read on every call rather than stored, so a thread that changes its UI
        /// culture gets strings in the new language from its next read.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        /// <summary>
        /// Most keys in the cut group have a split counterpart with the same suffix, such as
        /// CutNoSelectionTip and SplitNoSelectionTip.
        /// </summary>
        public static string CutButtonToolTip => GetResourceString("CutButtonToolTip");

        public static string CutChangeSelectionTip => GetResourceString("CutChangeSelectionTip");

        public static string CutControlName => GetResourceString("CutControlName");

        public static string CutErrorMessage => GetResourceString("CutErrorMessage");

        public static string CutHotSelectButtonTip => GetResourceString("CutHotSelectButtonTip");

        public static string CutNoSelectionText => GetResourceString("CutNoSelectionText");

        public static string CutNoSelectionTip => GetResourceString("CutNoSelectionTip");

        public static string CutOperationMessage => GetResourceString("CutOperationMessage");

        public static string CutOperationName => GetResourceString("CutOperationName");

        public static string CutProgessorCancel => GetResourceString("CutProgessorCancel");

        public static string CutSelectionText => GetResourceString("CutSelectionText");

        public static string CutWithout2SelectionText => GetResourceString("CutWithout2SelectionText");

        public static string CutWithoutSelectionText => GetResourceString("CutWithoutSelectionText");

        /// <summary>
        /// Only the split error string carries the HotSelect prefix; the cut error is kept under
        /// CutErrorMessage.
        /// </summary>
        public static string HotSelectErrorMessageSplit => GetResourceString("HotSelectErrorMessageSplit");

        public static string SplitButtonToolTip => GetResourceString("SplitButtonToolTip");

        public static string SplitChangeSelectionTip => GetResourceString("SplitChangeSelectionTip");

        public static string SplitCompletedMessage => GetResourceString("SplitCompletedMessage");

        public static string SplitControlName => GetResourceString("SplitControlName");

        public static string SplitHotSelectButtonTip => GetResourceString("SplitHotSelectButtonTip");

        public static string SplitNoSelectionText => GetResourceString("SplitNoSelectionText");

        public static string SplitNoSelectionTip => GetResourceString("SplitNoSelectionTip");

        public static string SplitSelectionText => GetResourceString("SplitSelectionText");

        public static string SplitWithout2SelectionText => GetResourceString("SplitWithout2SelectionText");

        public static string SplitWithoutSelectionText => GetResourceString("SplitWithoutSelectionText");
    }
}
