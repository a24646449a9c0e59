namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// The data engineering pane's Code page.
    /// </summary>
    internal class DECodeViewModel : DEPanelViewModelBase
    {
        public override string DisplayName
        {
            get { return "Code"; }
        }
    }
}
