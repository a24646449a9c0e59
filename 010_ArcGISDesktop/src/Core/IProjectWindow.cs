using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// This is the public facing Project interface for an app client
  /// </summary>
  public interface IProjectWindow
  {
    IEnumerable<Item> SelectedItems { get; }
    int SelectionCount { get; }

    /// <summary>
    /// Asynchronous, unlike the other selection members; await it before reading SelectedItems or
    /// SelectionCount.
    /// </summary>
    System.Threading.Tasks.Task SelectItemAsync(Item Item, bool select, bool expand, Item container = null);
    void ClearSelection();
    void RenameSelectedItem();
    void RenameAliasSelectedItem();
    /// <summary>
    /// Alias removal is the only rename operation that returns a result.
    /// </summary>
    Task<bool> RemoveAliasSelectedItem();
    void RenameItem(Item item);
  }
}
