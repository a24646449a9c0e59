namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A change of a link chart's topology that the link chart service applies. Numbered in the
  /// order of the names, as the engine defines them and no file gives their numbers.
  /// </summary>
  public enum LinkChartTopologyOperation
  {
    collapseEntities,
    collapseRelationships,
    removeFeatures,
    trimFeatures,
    uncollapseEntities,
    uncollapseRelationships
  }
}
