/*
 * Simple search is 1 and Prefix is 2; a zero value names neither.
 */
namespace ArcGIS.Core.Data {
  public enum FullTextSearchType {
    Simple = 1,
    Prefix,
  }
}
