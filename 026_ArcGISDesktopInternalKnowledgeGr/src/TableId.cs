/*
 * Four table identifiers; NODES is 0 and the default value.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public enum TableId
  {
    NODES,
    LINKS,
    AGGRNODES,
    AGGRLINKS,
  }
}
