/*
 * Node sources as single bits 1, 2, 4, 8 and 32; no member takes 16.
 */
namespace ArcGIS.Core.Data.Analyst3D {
  public enum TinNodeSourceType {
    Unknown = 1,
    SuperNode = 2,
    Original = 4,
    Densified = 8,
    Intersection = 32,
  }
}
