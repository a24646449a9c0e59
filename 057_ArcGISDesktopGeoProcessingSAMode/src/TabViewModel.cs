namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>The tabs of the suitability dock pane's evaluate panel, as the pane reports the one shown.</summary>
    internal class TabViewModel
    {
        internal enum TabType
        {
            /// <summary>The locate page's suitability histogram tab.</summary>
            LocateSettlementHist = 970
        }
    }
}
