/*
 * Split policies numbered 1 to 3; zero matches no policy.
 */
namespace ArcGIS.Core.Data {
  public enum SplitPolicy {
    GeometryRatio = 1,
    Duplicate,
    DefaultValue,
  }
}
