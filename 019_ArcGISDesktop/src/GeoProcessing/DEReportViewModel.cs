namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// The data engineering pane's Report page.
    /// </summary>
    internal class DEReportViewModel : DEPanelViewModelBase
    {
        public override string DisplayName
        {
            get { return "Report"; }
        }
    }
}
