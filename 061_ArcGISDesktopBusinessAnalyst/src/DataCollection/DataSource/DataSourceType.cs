namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource
{
  /// <summary>
  /// Where the analysis data comes from.
  /// </summary>
  public enum DataSourceType
  {
    Default,
    Local,
    Online,
    odSourceServer,
    NoDataset,
  }
}
