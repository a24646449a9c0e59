using System;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class MapPositionHelpers
  {
    /// <summary>
    /// The heading and pitch from one point to another in the view's space: the pitch in degrees from the horizontal, negative
    /// looking down (-90 straight down), the heights taken in the view's height unit.
    /// </summary>
    public static (double heading, double pitch) FindHeadingPitch3D(MapViewInternal mapView, WKSPointZ from, WKSPointZ to)
    {
      double ground = CalcDistanceMetersAsync(from, to, mapView?.CIMSpatialReference).Result;
      double height = HeightMeters(mapView, from, to);
      if (ground == 0 && height == 0)
        return (0, 0);
      double heading = ground == 0 ? 0 : FindHeading(mapView, from, to);
      return (heading, Math.Atan2(height, ground) * 180 / Math.PI);
    }

    /// <summary>The straight distance in meters between two points, across the ground and in height.</summary>
    public static async Task<double> CalcDistanceMeters3DAsync(MapViewInternal mapView, WKSPointZ from, WKSPointZ to)
    {
      double ground = await CalcDistanceMetersAsync(from, to, mapView?.CIMSpatialReference);
      double height = HeightMeters(mapView, from, to);
      return Math.Sqrt(ground * ground + height * height);
    }

    /// <summary>The straight distance in meters between two points, for callers that wait for it.</summary>
    public static double CalcDistanceMeters3D(MapViewInternal mapView, WKSPointZ from, WKSPointZ to) =>
      CalcDistanceMeters3DAsync(mapView, from, to).Result;

    /// <summary>
    /// The point moved the meters along the heading and pitch (negative meters: backwards), with the heading and pitch that
    /// go on along the way from there.
    /// </summary>
    public static (WKSPointZ, double, double) OffsetPoint3D(MapViewInternal mapView, double meters, double heading, double pitch, WKSPointZ point)
    {
      double radians = pitch * Math.PI / 180;
      double metersPerUnit = mapView?.GetHeightMetersPerUnit() ?? 1.0;
      var (moved, _) = OffsetPoint(mapView, meters * Math.Cos(radians), heading, point, point.Z + meters * Math.Sin(radians) / metersPerUnit);
      return (moved, heading, pitch);
    }

    private static double HeightMeters(MapViewInternal mapView, WKSPointZ from, WKSPointZ to) =>
      (to.Z - from.Z) * (mapView?.GetHeightMetersPerUnit() ?? 1.0);
  }
}
