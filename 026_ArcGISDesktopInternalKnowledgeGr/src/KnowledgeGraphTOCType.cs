namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The views of the knowledge graph contents pane.
  /// </summary>
  public enum KnowledgeGraphTOCType
  {
    /// <summary>Entities and relationships listed by type.</summary>
    ByType,

    /// <summary>The data model's types.</summary>
    DataModel,

    /// <summary>The provenance records.</summary>
    Provenance
  }
}
