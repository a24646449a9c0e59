using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The surface Z of each queried point by its index; a point the surface gives no Z for has none.</summary>
  public sealed class SurfaceZsQueryResult
  {
    internal SurfaceZsQueryResult(IReadOnlyDictionary<int, double?> zs) => Zs = zs;

    public IReadOnlyDictionary<int, double?> Zs { get; }
  }

  public partial class MapViewInternal
  {
    /// <summary>
    /// The Z of each point on the view's map's ground surface, by the point's index.
    /// </summary>
    public async Task<SurfaceZsQueryResult> GetZsFromSurfaceAsync(MapPoint[] points, ElevationTypeDefinition elevationType)
    {
      var zs = new Dictionary<int, double?>();
      for (int i = 0; i < (points?.Length ?? 0); i++)
      {
        SurfaceZsResult result = Map == null || points[i] == null ? null : await Map.GetZsFromSurfaceAsync(points[i]);
        zs[i] = result?.Status == SurfaceZsResultStatus.Ok && result.Geometry is MapPoint pt && pt.HasZ ? pt.Z : null;
      }
      return new SurfaceZsQueryResult(zs);
    }
  }
}
