using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>Steps the symbology pages take on their grids from their commands (the grid is the command's parameter).</summary>
  internal static class DataGridUtilities
  {
    /// <summary>The selected row's cell of the column becomes the grid's current cell and goes into edit mode.</summary>
    internal static void BeginEditingSelectedCell(object sender, int columnIndex)
    {
      if (sender is not DataGrid dataGrid || dataGrid.SelectedItem == null || columnIndex >= dataGrid.Columns.Count)
        return;
      dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.SelectedItem, dataGrid.Columns[columnIndex]);
      dataGrid.BeginEdit();
    }
  }
}
