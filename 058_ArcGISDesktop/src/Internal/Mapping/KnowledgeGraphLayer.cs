using ArcGIS.Desktop.Mapping;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A knowledge graph layer. 
  /// </summary>
  public sealed partial class KnowledgeGraphLayer : CompositeLayerWithTables
  {
    internal KnowledgeGraphLayer()
    {

    }
  }
}
