namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Supported types of time filtering
  /// </summary>
  public enum EventSequencingParameterType
  {
    #region Values
    /// <summary>
    /// Max Overlap events
    /// </summary>
    MaxOverlap,
    /// <summary>
    /// Max Gap
    /// </summary>
    MaxGap,
    #endregion
  }
}
