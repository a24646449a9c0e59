/*
 * Two interaction modes; Selection is 0 and therefore the default value.
 */
namespace ArcGIS.Desktop.KnowledgeGraph
{
  public enum KnowledgeGraphDataModelMode
  {
    Selection,
    Pan,
  }
}
