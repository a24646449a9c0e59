namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The link chart tables a link chart view's name tells. Numbered in the order of the names,
  /// as the engine defines them and no file gives their numbers.
  /// </summary>
  public enum LinkChartTableID
  {
    AGGRLINKS,
    AGGRNODES,
    LINKS,
    NODES
  }
}
