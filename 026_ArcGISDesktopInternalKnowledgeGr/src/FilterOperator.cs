namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Defines how to apply a node/relationship screen filter
  /// </summary>
  public enum FilterOperator
  {
    #region Values
    /// <summary>
    /// Applies the filter as inlude only
    /// </summary>
    Equal,
    /// <summary>
    /// Applies the filter as Not In
    /// </summary>
    NotEqual
    #endregion
  }
}
