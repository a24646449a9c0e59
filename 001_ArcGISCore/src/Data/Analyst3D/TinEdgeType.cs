/*
 * Three TIN edge kinds: regular is 0, soft 1 and hard 2.
 */
namespace ArcGIS.Core.Data.Analyst3D {
  public enum TinEdgeType { RegularEdge, SoftEdge, HardEdge }
}
