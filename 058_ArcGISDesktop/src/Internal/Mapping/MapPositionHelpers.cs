using System;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Positions on a map view: the heading from one point to another, the distance between two
  /// points in meters or as an angle, a point moved along a heading, and whether two cameras are about the same.
  /// Headings are the camera's: degrees counterclockwise from north in [-180, 180] (an azimuth of
  /// 90, east, is a heading of -90).
  /// </summary>
  internal static partial class MapPositionHelpers
  {
    private const double EarthRadiusMeters = 6371008.8;

    /// <summary>The heading from one point to another (0 when they stand on each other).</summary>
    public static double FindHeading(MapViewInternal mapView, WKSPointZ from, WKSPointZ to)
    {
      double dx = to.X - from.X;
      double dy = to.Y - from.Y;
      // In degrees of longitude a step east is shorter the further the point is from the equator.
      if (mapView?.CIMSpatialReference is GeographicCoordinateSystem)
        dx *= Math.Cos((from.Y + to.Y) / 2 * Math.PI / 180);
      if (dx == 0 && dy == 0)
        return 0;
      double azimuth = Math.Atan2(dx, dy) * 180 / Math.PI;
      return NormalizeHeading(-azimuth);
    }

    /// <summary>
    /// The distance across the ground between two points in meters: along the great circle for
    /// a geographic coordinate system, else the straight distance (the projection's units taken
    /// as meters).
    /// </summary>
    public static Task<double> CalcDistanceMetersAsync(WKSPointZ from, WKSPointZ to, SpatialReference spatialReference)
    {
      if (spatialReference is GeographicCoordinateSystem)
      {
        double lat1 = from.Y * Math.PI / 180, lat2 = to.Y * Math.PI / 180;
        double dLat = lat2 - lat1, dLon = (to.X - from.X) * Math.PI / 180;
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        return Task.FromResult(2 * EarthRadiusMeters * Math.Asin(Math.Min(1, Math.Sqrt(a))));
      }
      return Task.FromResult(Math.Sqrt((to.X - from.X) * (to.X - from.X) + (to.Y - from.Y) * (to.Y - from.Y)));
    }

    /// <summary>
    /// The angle along the great circle between two points given by their longitude and latitude
    /// in radians (<paramref name="radians"/>) or degrees, in the same unit.
    /// </summary>
    public static double FindAngularDistance(double x1, double y1, double x2, double y2, bool radians)
    {
      double toRadians = radians ? 1 : Math.PI / 180;
      double lat1 = y1 * toRadians, lat2 = y2 * toRadians;
      double dLat = lat2 - lat1, dLon = (x2 - x1) * toRadians;
      double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
      return 2 * Math.Asin(Math.Min(1, Math.Sqrt(a))) / toRadians;
    }

    /// <summary>
    /// The point moved the meters along the heading (negative meters: backwards), and the heading
    /// from the moved point back along the way to the point; its height is <paramref name="z"/>,
    /// or the point's when NaN.
    /// </summary>
    public static (WKSPointZ, double) OffsetPoint(MapViewInternal mapView, double meters, double heading, WKSPointZ point, double z)
    {
      double azimuth = -heading * Math.PI / 180;
      double east = meters * Math.Sin(azimuth);
      double north = meters * Math.Cos(azimuth);
      var moved = new WKSPointZ { X = point.X, Y = point.Y, Z = double.IsNaN(z) ? point.Z : z };
      if (mapView?.CIMSpatialReference is GeographicCoordinateSystem)
      {
        moved.Y += north / EarthRadiusMeters * 180 / Math.PI;
        moved.X += east / (EarthRadiusMeters * Math.Cos(point.Y * Math.PI / 180)) * 180 / Math.PI;
      }
      else
      {
        moved.X += east;
        moved.Y += north;
      }
      return (moved, meters < 0 ? NormalizeHeading(heading) : NormalizeHeading(heading + 180));
    }

    /// <summary>
    /// Whether two cameras are about the same: their positions (when <paramref name="checkLocation"/>)
    /// within a millionth of a unit and a thousandth in height, their heading, pitch and roll
    /// (when <paramref name="checkOrientation"/>) within a thousandth of a degree, and their scale.
    /// </summary>
    public static bool NearEqualCameras(CameraInfo first, CameraInfo second, MapViewInternal mapView, bool checkOrientation, bool checkLocation)
    {
      if (checkLocation && (Math.Abs(first.EyeXYZ.X - second.EyeXYZ.X) > 1e-6 || Math.Abs(first.EyeXYZ.Y - second.EyeXYZ.Y) > 1e-6 ||
          Math.Abs(first.EyeXYZ.Z - second.EyeXYZ.Z) > 1e-3))
        return false;
      if (checkOrientation && (Math.Abs(NormalizeHeading(first.Heading - second.Heading)) > 1e-3 || Math.Abs(first.Pitch - second.Pitch) > 1e-3 ||
          Math.Abs(first.Roll - second.Roll) > 1e-3))
        return false;
      return mapView?.Is2D != true || Math.Abs(first.Scale - second.Scale) <= 1e-6 * Math.Max(1, Math.Abs(first.Scale));
    }

    /// <summary>The heading brought into [-180, 180].</summary>
    private static double NormalizeHeading(double heading)
    {
      heading %= 360;
      if (heading > 180)
        heading -= 360;
      else if (heading < -180)
        heading += 360;
      return heading;
    }
  }
}
