using System.Collections.Generic;
using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>What the table control asks of the grid that shows its rows (handed to it through ITableController.SetGridController).</summary>
  internal interface ITableGridController
  {
    bool HasFocus { get; }

    void FocusCell();

    void RefreshActiveCellBackground();

    void ScrollIntoView(VirtualItem<TableGridRow> virtualRow, int fieldIndex);

    void SetCurrentCell(int rowIndex, int columnIndex, bool scrollIntoView);

    Dictionary<string, object> GetVisibleColumnWidths();

    bool SetColumnVisibility(string columnName, bool isVisible);

    void SyncColumnOrder(int frozenColumnCount);

    void CopyToClipboard();

    void PasteFromClipboard();

    void ValidateVisibleContingentValueRows();

    void RefreshView();
  }
}
