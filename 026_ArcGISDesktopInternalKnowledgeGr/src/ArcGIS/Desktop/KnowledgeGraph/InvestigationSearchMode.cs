namespace ArcGIS.Desktop.KnowledgeGraph
{
  /// <summary>
  /// Specifies if the search displayed corresponds to search or advanced search
  /// </summary>
  public enum InvestigationSearchMode
  {
    ///<summary>Represents a search</summary>
    Search,
    ///<summary>Represents an advanced search</summary>
    AdvancedSearch,
    ///<summary>Represents a query</summary>
    Query,
  }
}
