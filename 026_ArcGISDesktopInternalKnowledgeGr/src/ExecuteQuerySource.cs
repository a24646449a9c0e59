namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How a query was executed
  /// </summary>
  public enum ExecuteQuerySource
  {
    #region Values
    /// <summary>
    /// From the search pane manager
    /// </summary>
    SearchPanelManager = 0,
    /// <summary>
    /// From the list view model.
    /// </summary>
    KGListViewModel = 1
    #endregion
  }
}
