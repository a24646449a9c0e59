namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  /// <summary>
  /// Whether grouped edges are shown collapsed or expanded.
  /// </summary>
  public enum EdgeGroupingBehavior
  {
    Collapse,
    Expand,
    // Each relationship drawn as its own edge: what the graph behaviour's grouping rules call
    // the expanded group.
    Individual = Expand,
  }
}
