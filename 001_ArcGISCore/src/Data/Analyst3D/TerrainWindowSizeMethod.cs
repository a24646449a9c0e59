/*
 * Four Z selection methods, 0 to 3, each with a second alias name.
 */
namespace ArcGIS.Core.Data.Analyst3D {
  public enum TerrainWindowSizeMethod {
    ZMinimum,
    ZMaximum,
    ZMinZMax,
    ZAverage,
    MinZ = ZMinimum,
    MaxZ = ZMaximum,
    MinMaxZ = ZMinZMax,
    MeanZ = ZAverage,
  }
}
