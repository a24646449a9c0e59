/*
 * A version base is a regular version (0) or a historical one (1).
 */
namespace ArcGIS.Core.Data {
  public enum VersionBaseType { Version, HistoricalVersion }
}
