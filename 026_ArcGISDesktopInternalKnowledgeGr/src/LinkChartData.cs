namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The spatial or the nonspatial part of a link chart's data.
  /// </summary>
  public enum LinkChartData
  {
    NonspatialData,
    SpatialData
  }
}
