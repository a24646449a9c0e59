namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How adding the selected nodes to a link chart ended.
  /// </summary>
  public enum AddSelectedNodesResult
  {
    Success
  }
}
