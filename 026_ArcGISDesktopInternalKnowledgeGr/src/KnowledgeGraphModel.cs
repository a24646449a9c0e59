using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A knowledge graph the module keeps per investigation: the connection to its service.
  /// </summary>
  public class KnowledgeGraphModel
  {
    public CIMWorkspaceConnection DataConnection { get; set; }
  }
}
