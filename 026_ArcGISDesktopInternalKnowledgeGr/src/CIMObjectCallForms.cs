using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A CIM definition as the knowledge graph services take it (the centrality configuration and
  /// subgraph, the filtered find paths configuration): a binary payload made by the core module's
  /// payload helper.
  /// </summary>
  internal static class CIMObjectCallForms
  {
    internal static ICIMPayload ToBinary(this CIMObject cimObject)
      => KnowledgeGraphModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimObject, CIMPayloadFormat.Binary);
  }
}
