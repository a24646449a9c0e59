namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Pane type ids the part's panes impersonate.</summary>
    internal static class Constants
    {
        /// <summary>The map pane's id (as the mapping module creates map panes).</summary>
        internal const string MapPaneTypeId = "esri_mapping_mapPane";
    }
}
