namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The reason for refreshing a designer model
  /// </summary>
  public enum DesignerRefreshOperation
  {
    #region Values
    /// <summary>
    /// Refresh to initialize a model
    /// </summary>
    Initialize,
    /// <summary>
    /// Refresh on existing configuration
    /// </summary>
    RefreshOnExistingConfig,
    /// <summary>
    /// Refresh to a new configuration
    /// </summary>
    RefreshOnNewConfig,
    /// <summary>
    /// Refresh that rebuilds the configuration from the data model alone (another version's name; no file gives its value)
    /// </summary>
    RefreshAll = 1000
    #endregion
  }
}
