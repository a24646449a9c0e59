/*
 * Three thinning strengths, 0 to 2; Mild, Moderate and Strong are aliases sharing those values.
 */
namespace ArcGIS.Core.Data.Analyst3D {
  public enum TerrainZThresholdStrategy { MildThinning, ModerateThinning, StrongThinning, Mild = MildThinning, Moderate = ModerateThinning, Strong = StrongThinning }
}
