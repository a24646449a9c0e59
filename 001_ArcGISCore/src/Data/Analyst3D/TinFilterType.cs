/*
 * TIN filters with single-bit values 1, 2 and 4; no two share a bit.
 */
namespace ArcGIS.Core.Data.Analyst3D {
  public enum TinFilterType {
    All = 1,
    InsideTin = 2,
    InsideDataArea = 4,
  }
}
