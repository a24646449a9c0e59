using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// What the table pane's grid, its columns and their headers ask of the table control that owns
  /// them: its field display, menus, find matches, sorting and the rows' map member; the fields and
  /// their order, the selected columns, the row selection made with the mouse and the keyboard, the
  /// row count, deferred scrolling and pasting.
  /// </summary>
  internal interface ITableController
  {
    /// <summary>Whether the column headers show the fields' aliases rather than their names.</summary>
    bool ShowFieldAlias { get; }

    /// <summary>The context menu of the column headers.</summary>
    ContextMenu ColumnContextMenu { get; }

    /// <summary>The context menu of the cells.</summary>
    ContextMenu CellContextMenu { get; }

    /// <summary>Whether the row's value of the field matches the current find.</summary>
    bool IsFindMatch(VirtualItem<TableGridRow> rowItem, TablePaneField field);

    /// <summary>Opens the custom sort of the table.</summary>
    void OnCustomSort();

    /// <summary>Sorts the table by the field; false where it was not sorted.</summary>
    Task<bool> SortTableField(TablePaneField field, FieldSortProperty sortProperty);

    /// <summary>The object id of the row.</summary>
    long GetOid(VirtualItem<TableGridRow> rowItem);

    /// <summary>The map member whose rows the table shows.</summary>
    MapMember GetMapMember();

    /// <summary>What holds the control (the pane it stands in).</summary>
    ITableControlParent ParentCallback { get; }

    /// <summary>Hands the control the grid that shows its rows (null when the grid lets go of it).</summary>
    void SetGridController(ITableGridController gridController);

    /// <summary>Runs the action on the table's fields (in their display order), guarded against concurrent changes.</summary>
    void AccessFields(Action<ObservableCollection<TablePaneField>> action);

    /// <summary>Gives the function's result on the table's fields, as AccessFields(Action) runs it.</summary>
    T AccessFields<T>(Func<ObservableCollection<TablePaneField>, T> function);

    /// <summary>The names of the fields in their saved display order; null or empty where none is saved.</summary>
    IEnumerable<string> OrderedFields { get; }

    /// <summary>Raised when the fields' display indexes changed.</summary>
    event EventHandler ColumnsReordered;

    /// <summary>Raised when the fields are to be put back in the saved order (OrderedFields).</summary>
    event EventHandler ColumnsRegenerated;

    /// <summary>The selected columns: the field names by display index.</summary>
    SortedList<int, string> SelectedColumns { get; }

    /// <summary>Runs the action that changes the selected columns (SelectedColumns is handed to it).</summary>
    void AlterSelectedColumns(Action<SortedList<int, string>> action);

    /// <summary>The visible fields by display index, ascending or descending.</summary>
    List<TablePaneField> GetVisibleFieldsByDisplayOrder(bool ascending = true);

    /// <summary>Hides the selected columns, or else the field's column.</summary>
    void HideColumns(bool selectedColumns, TablePaneField field);

    /// <summary>Saves the fields' new order (the descriptions by display index) after a column moved to the display index.</summary>
    Task UpdateColumnOrderAsync(CIMFieldDescription[] fieldDescriptions, int displayIndex);

    bool IsCountKnown { get; }

    /// <summary>The grid's row for a new record; null where the table has none.</summary>
    VirtualItem<TableGridRow> GetNewRow();

    /// <summary>
    /// Counts the rows where the count is not known yet. Gives whether the new row was used and
    /// whether the current tool could not be set to allow it (the message tells the user why it is needed).
    /// </summary>
    Task<(bool wasNewRowUsed, bool toolStateNotSet)> UpdateTableCount(string message);

    bool IsDeferredScrolling { get; }

    bool IsDeferredColumnScrolling { get; }

    bool CanLoadDeferredScrollingPreviewText { get; }

    /// <summary>The text previewing the row at the offset while the scroll thumb is dragged.</summary>
    Task<string> LoadDeferredScrollingPreviewText(int rowOffset, CancelableProgressor progressor);

    /// <summary>Whether the grid can be worked with (the control or its tool is not busy).</summary>
    bool CanInteractWithGrid { get; }

    bool CanSelect { get; }

    bool CanSelectOnDoubleClick { get; }

    bool CanUserSort { get; }

    bool CanUserHideColumns { get; }

    bool CanCommitEditOnFocusChange { get; }

    /// <summary>Whether a find's matches are shown.</summary>
    bool IsFindActive { get; }

    /// <summary>Starts a row selection with the mouse (adding to the selection with ctrl, from the anchor row with shift); gives the count of selected rows (-1: not known).</summary>
    int OnMouseRowSelectionStart(bool isCtrlDown, VirtualItem<TableGridRow> rowItem, VirtualItem<TableGridRow> anchorRowItem);

    /// <summary>Extends the mouse selection to the row; gives the count of selected rows (-1: not known).</summary>
    int OnMouseRowSelect(VirtualItem<TableGridRow> rowItem);

    /// <summary>Commits the mouse selection.</summary>
    void OnMouseRowSelectionEnd();

    /// <summary>Drops the selection under way (a double click).</summary>
    void OnCancelSeletion();

    /// <summary>Starts a row selection with the keyboard from the anchor row to the row.</summary>
    void OnKeyboardRowSelectionStart(VirtualItem<TableGridRow> anchorRowItem, VirtualItem<TableGridRow> rowItem, bool enterNavigation);

    /// <summary>Extends the keyboard selection from the previous row to the row.</summary>
    void OnKeyboardRowSelectNext(VirtualItem<TableGridRow> previousRowItem, VirtualItem<TableGridRow> rowItem);

    /// <summary>Commits the keyboard selection.</summary>
    void OnKeyboardRowSelectionEnd();

    void OnSelectAll(TableSelectionType selectionType);

    /// <summary>Goes to the current row's feature (pans to it with ctrl).</summary>
    void GoToFeature(bool isCtrlDown);

    /// <summary>Sorts the table by the field (adding it to the sort fields with add); false where it was not sorted.</summary>
    Task<bool> Sort(string fieldName, FieldSortProperty sortProperty, bool add);

    /// <summary>Shows the table's sort state on the columns.</summary>
    void SyncSortState();

    /// <summary>Holds back the table's refreshes while busy.</summary>
    void SetIsBusy(bool isBusy);

    /// <summary>Pastes the rows of values (written in the culture) from the current cell; gives a message (empty: none) and whether some values were left out.</summary>
    Task<Tuple<string, bool>> Paste(List<string[]> contentData, CultureInfo culture, CancelableProgressor progressor);
  }
}
