/*
 * Chooses whether results are laid out as columns or rows.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels
{
  public enum ResultsMode
  {
    Columns, Rows
  }
}
