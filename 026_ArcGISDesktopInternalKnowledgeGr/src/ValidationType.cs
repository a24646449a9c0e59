/*
 * Kinds of name or identifier to validate; InvestigationName is 0 and the default.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public enum ValidationType
  {
    InvestigationName,
    KnowledgeGraphName,
    UniqueIdentifier,
    FileKnowledgeGraphFolderName,
  }
}
