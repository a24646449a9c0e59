using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal static partial class Helper
  {
    /// <summary>A data grid's row (brought into view when it has no container yet); null when there is none.</summary>
    internal static DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
    {
      if (dataGrid == null || rowIndex < 0 || rowIndex >= dataGrid.Items.Count)
        return null;
      var row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
      if (row == null)
      {
        dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
        row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
      }
      return row;
    }

    internal static bool IsShiftDown() => Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
  }
}
