using System.Data;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Views;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels
{
  /// <summary>
  /// The results table's column headers: a column's header shows its caption.
  /// </summary>
  internal static class ColumnHeaderExtensions
  {
    public static BcColumnHeader GetColumnHeaderViewModel(this DataColumn column)
    {
      return column == null ? null : new BcColumnHeader { Name = column.Caption };
    }
  }
}
