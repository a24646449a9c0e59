/*
 * Three column kinds: a plain value, a difference, or a percent.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Models
{
  public enum ColumnType
  {
    Simple, Difference, Percent
  }
}
