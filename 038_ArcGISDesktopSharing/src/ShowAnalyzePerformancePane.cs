/*
 * Button that forwards its click to the performance analysis dock pane view model. If that pane is
 * not found or is of another type, the click does nothing.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowAnalyzePerformancePane : Button
    {
        protected override void OnClick()
        {
            (FrameworkApplication.DockPaneManager.Find("esri_sharing_performanceAnalyzePane") as AnalyzePerformancePaneViewModel)?.OnAnalyzeRibbonButtonClicked();
        }

        public ShowAnalyzePerformancePane() : base() { }
    }
}
