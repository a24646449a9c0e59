namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The property manager of a document or provenance entity: a wizard's property grid that has one as its
  /// DataContext keeps it when its PropertyManager changes. Written from that one caller, which reads no member;
  /// nothing in this version makes one yet.
  /// </summary>
  internal class DocumentOrProvenancePropertyManager
  {
  }
}
