namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>
  /// Specifies whether search preview is turned off or on.
  /// </summary>
  public enum SearchPreviewBehavior
  {
    /// <summary>Turn the search preview behavior off.</summary>
    Off,
    /// <summary>Turn the search preview behavior on.</summary>
    On,
  }
}
