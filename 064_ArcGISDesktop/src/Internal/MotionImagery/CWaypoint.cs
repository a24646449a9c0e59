using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
  /// <summary>
  /// A camera waypoint as the engine's video georeference service takes it (Waypoint.GetCWaypoint
  /// fills it): the time in milliseconds, the sensor position with its elevation, the sensor
  /// orientation and the field of view.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  internal struct CWaypoint
  {
    public long msTimestamp;
    public WKSPointZ position;
    public WKSPoint orientation;
    public WKSPoint fov;
  }
}
