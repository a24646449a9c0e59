/*
 * Conflict detection either by row (0, the default) or by column (1).
 */
namespace ArcGIS.Core.Data {
  public enum ConflictDetectionType { ByRow, ByColumn }
}
