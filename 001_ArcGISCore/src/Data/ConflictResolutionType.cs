/*
 * Which side wins a conflict: the target version is 0, the edit version 1.
 */
namespace ArcGIS.Core.Data {
  public enum ConflictResolutionType { FavorTargetVersion, FavorEditVersion }
}
