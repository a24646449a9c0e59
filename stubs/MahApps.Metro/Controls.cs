// Stand-in for the MahApps.Metro.Controls namespace (not served by the package registry). The chart
// file that imports it (009's ComboChartDataViewModel.CategorySort.cs) calls nothing in it; this empty class
// only makes the namespace exist.
namespace MahApps.Metro.Controls
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}
