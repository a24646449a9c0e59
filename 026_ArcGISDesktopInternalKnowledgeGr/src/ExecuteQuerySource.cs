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
    /// From picking a saved query (its selection already drives the contents tree); nothing of
    /// this version publishes it.
    /// </summary>
    SavedQuerySelection = 2,
    /// <summary>
    /// From the list view model.
    /// </summary>
    KGListViewModel = 1
    #endregion
  }
}
