namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Supported types of time filtering
  /// </summary>
  public enum EventDurationParameterType
  {
    #region Values
    /// <summary>
    /// Time filtering by minimum duration
    /// </summary>
    Minimum,
    /// <summary>
    /// Time filtering by maximum duration
    /// </summary>
    Maximum,
    #endregion
  }
}
