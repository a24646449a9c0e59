/*
 * No [Flags] attribute is applied; None is 0 and SkipAllControl is 1.
 */
namespace ArcGIS.Desktop.Drone2Map.Project
{
  internal enum SaveDroneProjectFlags
  {
    None,
    SkipAllControl
  }
}
