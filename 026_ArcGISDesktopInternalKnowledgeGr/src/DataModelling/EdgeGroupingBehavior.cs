namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  /// <summary>
  /// Whether grouped edges are shown collapsed or expanded.
  /// </summary>
  public enum EdgeGroupingBehavior
  {
    Collapse,
    Expand,
  }
}
