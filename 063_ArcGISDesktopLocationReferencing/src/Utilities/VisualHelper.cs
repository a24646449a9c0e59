using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  /// <summary>
  /// Visual tree look-ups of the attribute set grid: the first child of a type and the cell of a
  /// realised row.
  /// </summary>
  internal static class VisualHelper
  {
    public static T FindChild<T>(DependencyObject parent) where T : DependencyObject => UIHelper.FindChild<T>(parent);

    /// <summary>
    /// The cell of the row in the column; a cell not generated yet (virtualization) is brought in
    /// by scrolling its column into view.
    /// </summary>
    public static DataGridCell GetCell(DataGrid dataGrid, DataGridRow row, int column)
    {
      if (row == null)
        return null;
      DataGridCellsPresenter presenter = UIHelper.FindVisualChild<DataGridCellsPresenter>(row);
      if (presenter == null)
      {
        row.ApplyTemplate();
        presenter = UIHelper.FindVisualChild<DataGridCellsPresenter>(row);
      }
      if (presenter == null)
        return null;
      var cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
      if (cell == null)
      {
        dataGrid.ScrollIntoView(row, dataGrid.Columns[column]);
        cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
      }
      return cell;
    }
  }
}
