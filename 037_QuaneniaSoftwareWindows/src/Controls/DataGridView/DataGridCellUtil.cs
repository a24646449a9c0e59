using System.Windows.Controls;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.DataGridView
{
  /// <summary>Helpers for the cells of a data grid.</summary>
  public static class DataGridCellUtil
  {
    /// <summary>Makes the cell its grid's current cell and starts editing it; a read-only or editing cell stays as it is.</summary>
    public static void SwitchDataGridCellToEditMode(DataGridCell cell)
    {
      if (cell == null || cell.IsEditing || cell.IsReadOnly)
        return;
      var dataGrid = VisualTreeHelperExtended.GetAncestor<System.Windows.Controls.DataGrid>(cell);
      if (dataGrid == null)
        return;
      dataGrid.CurrentCell = new DataGridCellInfo(cell);
      dataGrid.BeginEdit();
    }
  }
}
