using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The table control that the table pane shows: the grid of the table's rows, whose table controller
  /// is the control's data context (the rest of the control is not among the part's files).
  /// </summary>
  internal class TableControlCore : UserControl
  {
    private readonly TableDataGrid _tableGrid = new TableDataGrid();

    public TableControlCore()
    {
      _tableGrid.SetBinding(TableDataGrid.TableControllerProperty, new Binding());
      Content = _tableGrid;
    }

    /// <summary>Puts the grid's current cell on the active field (activating the pane).</summary>
    internal void SyncActiveField() => _tableGrid.SyncActiveField(true);

    /// <summary>Tells the grid that the pane lost the focus (it keeps its scroll position for when it comes back).</summary>
    internal void SetLostFocusOnGrid() => _tableGrid.SetLostFocus();
  }
}
