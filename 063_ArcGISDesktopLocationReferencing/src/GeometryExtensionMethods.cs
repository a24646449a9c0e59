using System.Linq;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>The geometry questions the route edits ask: a polyline's ends, emptiness, calibration and disjointness.</summary>
  internal static class GeometryExtensionMethods
  {
    /// <summary>The polyline's first point (null for an empty polyline).</summary>
    public static MapPoint FromPoint(this Polyline polyline)
    {
      return polyline == null || polyline.PointCount == 0 ? null : polyline.Points[0];
    }

    /// <summary>The polyline's last point (null for an empty polyline).</summary>
    public static MapPoint ToPoint(this Polyline polyline)
    {
      return polyline == null || polyline.PointCount == 0 ? null : polyline.Points[polyline.PointCount - 1];
    }

    public static bool IsNullOrEmpty(this Geometry geometry)
    {
      return geometry == null || geometry.IsEmpty;
    }

    /// <summary>Whether every vertex of the polyline has a measure (an empty polyline or one without Ms is not calibrated).</summary>
    public static bool IsCalibrated(this Polyline polyline)
    {
      return !polyline.IsNullOrEmpty() && polyline.HasM && polyline.Points.All(point => !double.IsNaN(point.M));
    }

    /// <summary>Whether the two geometries share no point (in the plane).</summary>
    public static bool IsDisjoint(this Geometry geometry, Geometry other)
    {
      return GeometryEngine.Instance.Disjoint(geometry, other);
    }
  }
}
