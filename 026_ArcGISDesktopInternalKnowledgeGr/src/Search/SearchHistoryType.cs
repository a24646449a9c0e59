namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>
  /// Specifies the type of history.
  /// </summary>
  public enum SearchHistoryType
  {
    /// <summary>Represents a search.</summary>
    Search,
    /// <summary>Represents a query.</summary>
    Query,
  }
}
