namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Whether the organic layout's edge length is a length or a factor of the default length.
  /// </summary>
  public enum IdealEdgeLengthMode
  {
    Absolute,
    Multiplicative
  }
}
