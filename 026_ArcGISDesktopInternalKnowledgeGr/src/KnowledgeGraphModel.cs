using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A knowledge graph the module keeps per investigation: the connection to its service.
  /// </summary>
  public class KnowledgeGraphModel
  {
    public CIMWorkspaceConnection DataConnection { get; set; }

    /// <summary>The investigation's name, by which the open graph views are ordered.</summary>
    public string Title { get; set; }
  }
}
