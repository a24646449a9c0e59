using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal static partial class ServiceMethods
  {
    /// <summary>The measures of the route at a point on it (several where the route passes the point more than once); the engine reads them.</summary>
    internal static Task<double[]> GetMsAtPointAsync(Polyline polyline, MapPoint point)
      => QueuedTask.Run(() =>
      {
        using (var polylineHandle = Interop.GeometryHandle.CreateWithSR(polyline))
        using (var pointHandle = Interop.GeometryHandle.CreateWithSR(point))
          return Service.GetMsAtPoint(polylineHandle.GetIntPtr(), pointHandle.GetIntPtr(), false, 0) as double[] ?? new double[0];
      });
  }
}
