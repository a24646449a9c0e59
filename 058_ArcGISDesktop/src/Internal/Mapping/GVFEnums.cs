/*
 * Handle kinds and plane-intersect kinds; explicit values keep each number fixed if members move.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum esriGVFHandleType
  {
    DiskHandle = 0,
    ArrowHandle = 1
  }

  public enum esriGVFPlaneIntersectType
  {
    Horizontal = 0,
    VerticalX = 1,
    VerticalY = 2,
    Extrusion = 3
  }
}
