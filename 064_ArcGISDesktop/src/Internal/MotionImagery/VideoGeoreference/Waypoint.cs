/*
 * Holds one sensor sample taken at an elapsed time and converts it to a CWaypoint, taking X and Y
 * from the position vector and Z from elevation.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.MotionImagery.VideoGeoreference;
using ArcGIS.Desktop.Internal.DesktopService;

internal readonly record struct Waypoint
{
    public System.TimeSpan elapsedTime { get; init; }
    public Vector sensorPosition { get; init; }
    public double elevation { get; init; }
    public Vector sensorOrientation { get; init; }
    public Size fov { get; init; }

    public CWaypoint GetCWaypoint()
    {
        CWaypoint outwp = new();
        // The long cast truncates fractional milliseconds toward zero, so 1.9 ms becomes 1.
        outwp.msTimestamp = (long)elapsedTime.TotalMilliseconds;
        outwp.position = new WKSPointZ() { X = sensorPosition.X, Y = sensorPosition.Y, Z = elevation };
        outwp.orientation = new WKSPoint() { X = sensorOrientation.X, Y = sensorOrientation.Y };
        outwp.fov = new WKSPoint() { X = fov.Width, Y = fov.Height };
        return outwp;
    }
}
