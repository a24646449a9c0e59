namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The kind of source a provenance record points to. The names are the values stored in the
  /// graph's source type property ("Document", "URL", "String").
  /// </summary>
  public enum ProvenanceSourceType
  {
    Document,
    URL,
    String,
    Public,
    Organization,
    SelfAsserted
  }
}
