namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Which part of a find paths configuration the selected items are taken into.
  /// </summary>
  public enum SelectionRetrievalMode
  {
    OriginEntities,
    DestinationEntities,
    SourceEntities,
    PathFilterEntities,
    PathFilterRelationships,
    PathFilterEntitiesAndRelationships
  }
}
