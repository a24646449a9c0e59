namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Which value of a link chart changed.
  /// </summary>
  public enum LinkChartValueUpdated
  {
    NonspatialDataDisplay
  }
}
