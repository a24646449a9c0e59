using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal static partial class Helper
  {
    /// <summary>The cell of a data grid's row and column (the row is brought into view when it has no container yet); null when there is none.</summary>
    internal static DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
    {
      var row = GetRow(dataGrid, rowIndex);
      var presenter = row == null ? null : VisualTreeHelperExtended.GetFirstDescendant(row, typeof(DataGridCellsPresenter)) as DataGridCellsPresenter;
      return presenter?.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
    }

    /// <summary>A data grid's row (brought into view when it has no container yet); null when there is none.</summary>
    internal static DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
    {
      if (dataGrid == null || rowIndex < 0 || rowIndex >= dataGrid.Items.Count)
        return null;
      var row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
      if (row == null)
      {
        dataGrid.UpdateLayout();
        dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
        row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
      }
      return row;
    }
  }
}
