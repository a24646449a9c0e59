using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal static partial class GeometryUtils
  {
    /// <summary>
    /// The point of the polyline nearest the given one, with its distance along the polyline and from it
    /// (as a ratio or a length); in 3D when considerZs.
    /// </summary>
    internal static MapPoint QueryPointAndDistance(Polyline polyline, SegmentExtensionType extension, MapPoint point, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve, bool considerZs)
    {
      return considerZs
        ? GeometryEngine.Instance.QueryPointAndDistance3D(polyline, extension, point, asRatioOrLength, out distanceAlongCurve, out distanceFromCurve)
        : GeometryEngine.Instance.QueryPointAndDistance(polyline, extension, point, asRatioOrLength, out distanceAlongCurve, out distanceFromCurve, out _);
    }

    /// <summary>The point of the route nearest the given one, in the route's spatial reference (in 3D when considerZs).</summary>
    internal static MapPoint GetRoutePoint(this MapPoint point, Polyline route, bool considerZs)
    {
      var inRouteSR = GeometryEngine.Instance.Project(point, route.SpatialReference) as MapPoint;
      return QueryPointAndDistance(route, SegmentExtensionType.NoExtension, inRouteSR, AsRatioOrLength.AsLength, out _, out _, considerZs);
    }
  }
}
