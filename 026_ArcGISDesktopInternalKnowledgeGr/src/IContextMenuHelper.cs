using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interface definition to allow for a control to express the desire to support a programmatic context menu.
  /// </summary>
  internal interface IContextMenuHelper
  {
    /// <summary>
    /// Return a context rightclick menu for details view cells.
    /// </summary>
    ContextMenu GetCellContextMenu();

    /// <summary>
    /// Return a context rightclick menu for details view rows.
    /// </summary>
    ContextMenu GetRowContextMenu();

    /// <summary>
    /// Update the states of the context menu items.
    /// </summary>
    void UpdateContextMenuItemStates();

    /// <summary>
    /// Update the selection.
    /// </summary>
    void UpdateSelection();

    /// <summary>
    /// The item that context menu has right-clicked on.
    /// </summary>
    object ContextMenuItem { get; set; }

    /// <summary>
    /// The column of the item that context menu has right-clicked on.
    /// </summary>
    int ContextMenuItemColumn { get; set; }

    /// <summary>
    /// The row of the item that context menu has right-clicked on.
    /// </summary>
    int ContextMenuItemRow { get; set; }
  }
}
