using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectWindow
  {
    /// <summary>
    /// Items currently selected in the window.
    /// </summary>
    IEnumerable<Item> Selection { get; }

    /// <summary>
    /// Selects and Expands an Item
    /// </summary>
    /// <param name="id">ID of item to select.</param>
    /// <param name="expand">Expand treeview to show selection.</param>
    void SelectContainer(string id, bool expand);

    // current parent container for active project item selection
    Item CurrentParentItem { get; }
  }

  internal interface IProjectWindowCopyPaste
  {
    /// <summary>
    /// Internal copy/paste support for the project window.
    /// </summary>
    List<GraphItem> GetSelectedGraphItems();
    CopyPasteHelper CopyPasterHelper { get; }

    Task PasteAsync(List<ClipboardItem> clipBoardItems);
  }

  /// <summary>
  /// Search and column sort control for the project window.
  /// </summary>
  public interface IProjectWindowInternal
  {
    void Search();
    /// <summary>
    /// The header name picks the column to sort.
    /// </summary>
    void UpdateSortDirection(string headerName, bool isAscending);
  }
}
