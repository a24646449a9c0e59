/*
 * Ascending is 1 and descending 2; a zero value names neither.
 */
namespace ArcGIS.Core.Data {
  public enum SortOrder { Ascending = 1, Descending }
}
