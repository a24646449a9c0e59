/*
 * Two TIN generations: the prior one is 0 and the current one is 1.
 */
namespace ArcGIS.Core.Data.Analyst3D {
  public enum TinVersion { PriorGeneration, Current }
}
