namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>The raster function history's control in the project's history pane (esri_project_historyControls).</summary>
    internal const string RFxHistoryControlID = "esri_datasourcesraster_rfxHistory_ctrl";

    /// <summary>Opens the project's history pane on the raster function history.</summary>
    internal static void ShowRFxHistory() => CoreModuleInternal?.ShowHistory(RFxHistoryControlID);
  }
}
