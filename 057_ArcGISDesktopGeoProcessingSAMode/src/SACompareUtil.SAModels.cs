using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SACompareUtil
    {
        /// <summary>The comparison dock pane, null while it has not been made.</summary>
        internal CompareModelDockPaneViewModel GetCompareModelPaneVM()
        {
            return FrameworkApplication.DockPaneManager.Find(CompareModelDockPaneViewModel.DockPaneId) as CompareModelDockPaneViewModel;
        }
    }
}
