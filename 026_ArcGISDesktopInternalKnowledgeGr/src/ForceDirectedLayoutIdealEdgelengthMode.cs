namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How to interpret Idea EdgeLength
  /// </summary>
  public enum ForceDirectedLayoutIdealEdgeLengthMode
  {
    #region Values
    /// <summary>
    /// IdealEdgeLength is the multiplier between minimum node distance and ideal edge length
    /// </summary>
    Multiplicative,
    /// <summary>
    /// IdealEdgeLength is the length of all Edges, Multiplyer is ignored
    /// </summary>
    Absolute
    #endregion
  }
}
