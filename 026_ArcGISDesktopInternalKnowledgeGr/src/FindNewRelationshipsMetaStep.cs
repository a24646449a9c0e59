namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Metastep with which to keep track of the progress for FindNewRelationships
  /// </summary>
  public enum FindNewRelationshipsMetaStep
  {
    /// <summary>
    /// Query for new relationships
    /// </summary>
    DiscoverNewRelationships,

    /// <summary>
    /// Add these new relationships to the Link Chart graph
    /// </summary>
    AddNewRelationshipsTotheLinkChart,
  }
}
