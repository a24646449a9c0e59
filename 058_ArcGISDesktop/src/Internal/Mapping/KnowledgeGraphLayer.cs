using ArcGIS.Desktop.Mapping;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A knowledge graph layer. 
  /// </summary>
  public sealed class KnowledgeGraphLayer : CompositeLayerWithTables
  {
    internal KnowledgeGraphLayer()
    {

    }
  }
}
