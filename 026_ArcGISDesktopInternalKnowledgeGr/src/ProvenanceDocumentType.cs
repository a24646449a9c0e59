namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Which provenance records of a document the provenance page shows.
  /// </summary>
  public enum ProvenanceDocumentType
  {
    ReferencedBy
  }
}
