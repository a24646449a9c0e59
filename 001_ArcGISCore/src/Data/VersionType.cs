/*
 * Version kinds: traditional is 0, the default, and branch is 1.
 */
namespace ArcGIS.Core.Data {
  public enum VersionType { Traditional, Branch }
}
