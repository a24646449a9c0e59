/*
 * Merge policies numbered 1 to 3; a zero value matches no policy.
 */
namespace ArcGIS.Core.Data {
  public enum MergePolicy {
    SumValues = 1,
    AreaWeighted,
    DefaultValue,
  }
}
