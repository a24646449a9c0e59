/*
 * Two terrain pyramid kinds: Z tolerance is 0 and window size is 1.
 */
namespace ArcGIS.Core.Data.Analyst3D {
  public enum TerrainPyramidType { ZTolerance, WindowSize }
}
