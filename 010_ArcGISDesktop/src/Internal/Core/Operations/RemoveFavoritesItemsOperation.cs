using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Operations
{
    /// <summary>
    /// Internal class to perform the operation remove favorites items.
    /// </summary>
  public class RemoveFavoritesItemsOperation : Operation
  {
    /// <summary>
    /// Set only by the single-item constructor; Name uses it to pick the single-item label.
    /// </summary>
    private ArcGIS.Desktop.Core.Item _item;
    /// <summary>
    /// Set only by the list constructor; the list is enumerated again on every Do, Redo and Undo,
    /// so it must yield the same items each time.
    /// </summary>
    private IEnumerable<ArcGIS.Desktop.Core.Item> _items;

    /// <summary>
    /// Constructor requiring the item to be removed from the Favorites
    /// </summary>
    /// <param name="item">The item to remove from the Favorites</param>
    public RemoveFavoritesItemsOperation(ArcGIS.Desktop.Core.Item item)
    {
      _item = item;
    }

    /// <summary>
    /// Constructor requiring a list of items to be removed from the Favorites
    /// </summary>
    /// <param name="items">The items to remove from the Favorites</param>
    public RemoveFavoritesItemsOperation(IEnumerable<ArcGIS.Desktop.Core.Item> items)
    {
      _items = items;
    }

    /// <summary>
    /// Name of the operation.
    /// </summary>
    public override string Name
    {
      get
      {
        // With a single item the label includes its name; otherwise the generic multiple-item
        // label is used, including when the item is null.
        if (_item != null)
        {
          return String.Format(OperationsResources.FavoriteItemOperationName_Remove, _item.Name);
        }
        else
        {
          return OperationsResources.FavoriteItemOperationName_RemoveMultiple;
        }
      }
    }

    /// <summary>
    /// Category of the operation.
    /// </summary>
    public override string Category
    {
      get
      {
        return (OperationsResources.FavoriteIttemOperationCategory);
      }
    }

    /// <summary>
    /// The asynchronous operation.
    /// </summary>
    protected internal override Task DoAsync()
    {
      // Removal runs on the queued task; Do and Redo share the same body so a redo repeats the
      // original removal exactly.
      return QueuedTask.Run(async () => { await InternalDoAsync(); });
    }

    /// <summary>
    /// The asynchronous operation.
    /// </summary>
    protected internal override Task RedoAsync()
    {
      return QueuedTask.Run(async () => { await InternalDoAsync(); });
    }

    /// <summary>
    /// The asynchronous operation.
    /// </summary>
    protected internal override Task UndoAsync()
    {
      return QueuedTask.Run(async () => { await InternalUndoAsync(); });
    }

    /// <summary>
    /// Common method called for Undo operations. Run on the MCT. 
    /// </summary>
    private async Task InternalUndoAsync()
    {
      try
      {
        // Undo re-adds with the second argument false while Do removes with true, so the two
        // directions are not symmetric in that flag.
        if(_item != null)
          FavoritesManager.Current.AddFavoriteImpl(_item, false);

        if (_items != null)
        {
          // A failure on one item ends the loop and is rethrown by the catch below, so later items
          // in the list are skipped.
          foreach (var item in _items)
          {
            FavoritesManager.Current.AddFavoriteImpl(item, false);
          }
        }
      }
      catch (Exception)
      { throw; }
    }

    /// <summary>
    /// Common method called for Do and Redo operations. Run on the MCT. 
    /// </summary>
    private async Task InternalDoAsync()
    {
      try
      {
        // Both fields are checked independently, though each constructor sets only one of them.
        if (_item != null)
          FavoritesManager.Current.RemoveFavoriteImpl(_item, true);

        if (_items != null)
        {
          foreach (var item in _items)
          {
            FavoritesManager.Current.RemoveFavoriteImpl(item, true);
          }
        }
      }
      catch (Exception)
      { throw; }
    }
  }
}
