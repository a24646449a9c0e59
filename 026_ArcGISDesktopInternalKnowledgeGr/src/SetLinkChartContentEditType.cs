namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How ids given to a link chart change its content. Numbered in the order of the names, as
  /// the engine defines them and no file gives their numbers.
  /// </summary>
  public enum SetLinkChartContentEditType
  {
    Append,
    Remove,
    Set
  }
}
