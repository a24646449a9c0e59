using C1.WPF.Grid;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Tab moves in the details view's flex grids: to the next (or previous) cell that the grid's cell
  /// factory lets edit, row after row. Nothing found leaves the cursor where it is.
  /// </summary>
  public abstract partial class DetailsViewPageBase
  {
    private bool _finishEdit;

    /// <summary>
    /// Flipped by the grid behaviours each time an edit is committed; the value carries no
    /// meaning, only its change does.
    /// </summary>
    public bool FinishEdit
    {
      get => _finishEdit;
      set => SetProperty(ref _finishEdit, value, () => FinishEdit);
    }

    void ITabNavigation.MoveForward(FlexGrid dataGrid, ref int nextRow, ref int nextColumn, int maxColumn, ref bool tabStopFound, int startingColumn, int startingRow)
    {
      for (int row = startingRow, column = startingColumn + 1; row < dataGrid.Rows.Count; row++, column = 0)
      {
        for (; column <= maxColumn; column++)
        {
          if (IsTabStop(dataGrid, row, column))
          {
            (nextRow, nextColumn, tabStopFound) = (row, column, true);
            return;
          }
        }
      }
    }

    void ITabNavigation.MoveBackward(FlexGrid dataGrid, ref int nextRow, ref int nextColumn, int maxColumn, ref bool tabStopFound, int startingColumn, int startingRow)
    {
      for (int row = startingRow, column = startingColumn - 1; row >= 0; row--, column = maxColumn)
      {
        for (; column >= 0; column--)
        {
          if (IsTabStop(dataGrid, row, column))
          {
            (nextRow, nextColumn, tabStopFound) = (row, column, true);
            return;
          }
        }
      }
    }

    private static bool IsTabStop(FlexGrid dataGrid, int row, int column)
    {
      return dataGrid.CellFactory?.AllowEditing(new GridCellRange(row, column)) == true;
    }
  }
}
