using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static partial class Utilities
  {
    /// <summary>As for the data grid: false when either index is missing or outside the grid's rows and columns.</summary>
    public static bool ValidateRowColumnIndex(this ProFlexGrid grid, int? row, int? column)
    {
      if (!row.HasValue || !column.HasValue) return false;
      if (row < 0 || row >= grid.Rows.Count) return false;
      if (column < 0 || column >= grid.Columns.Count) return false;
      return true;
    }

    /// <summary>The shown cell of the grid's body at the row and column (null while none shows it).</summary>
    public static C1.WPF.Grid.GridCellView GetCellView(this ProFlexGrid grid, int row, int column)
      => grid.FindVisualChildren<C1.WPF.Grid.GridCellView>().FirstOrDefault(cell =>
           cell.CellType == C1.WPF.Grid.GridCellType.Cell && cell.Range != null && cell.Range.Contains(row, column));

    /// <summary>A column header cell shows its text as its tooltip as well (a narrow column cuts the text short).</summary>
    public static void SetGridColumnHeaderCellToolTip(C1.WPF.Grid.GridCellType cellType, C1.WPF.Grid.GridCellView cell)
    {
      if (cellType == C1.WPF.Grid.GridCellType.ColumnHeader && cell?.Content is System.Windows.Controls.TextBlock header)
        cell.ToolTip = header.Text;
    }
  }
}
