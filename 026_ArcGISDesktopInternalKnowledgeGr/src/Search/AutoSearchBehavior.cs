namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>
  /// Specifies whether the automatic searching behavior is turned off or on.
  /// </summary>
  public enum AutoSearchBehavior
  {
    /// <summary>Turn the automatic searching behavior off.</summary>
    Off,
    /// <summary>Turn the automatic searching behavior on.</summary>
    On,
  }
}
