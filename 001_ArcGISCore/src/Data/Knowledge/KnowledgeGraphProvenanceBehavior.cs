namespace ArcGIS.Core.Data.Knowledge {
  /// <summary>
  /// Specifies whether to exclude or include the provenance data in the knowledge graph filter criteria.
  /// </summary>
  public enum KnowledgeGraphProvenanceBehavior { Exclude, Include };
}
