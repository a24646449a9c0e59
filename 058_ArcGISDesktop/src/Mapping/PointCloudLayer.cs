using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer that draws a point cloud (the mapping module makes it for a CIMPointCloudLayer, by its CIM type without
  /// the CIM prefix).
  /// </summary>
  public class PointCloudLayer : Layer
  {
    internal PointCloudLayer() { }

    /// <summary>The layer's filter on a point field (class code, returns, flags) as its definition holds it; null when it has none.</summary>
    public Task<CIMPointCloudFilter> QueryFilter(string field)
    {
      return QueuedTask.Run(() => (GetDefinition() as CIMPointCloudLayer)?.Filters?.FirstOrDefault(f => f?.Field == field));
    }
  }
}
