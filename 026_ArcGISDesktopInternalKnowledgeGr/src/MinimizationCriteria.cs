namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// What the shortest paths are shortest by.
  /// </summary>
  public enum MinimizationCriteria
  {
    PathLength
  }
}
