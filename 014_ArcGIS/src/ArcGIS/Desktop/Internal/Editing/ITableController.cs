using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// What the table pane's grid, its columns and their headers ask of the table control that owns
  /// them: its field display, menus, find matches, sorting and the rows' map member.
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
  }
}
