/*
 * Sort by code (1) or by name (2); zero names neither.
 */
namespace ArcGIS.Core.Data {
  public enum SortBy { Code = 1, Name }
}
