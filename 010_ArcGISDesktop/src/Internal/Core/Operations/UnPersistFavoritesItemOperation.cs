/*
 * Marks one favorite item or a set of them as no longer persisted, as an undoable operation. It
 * mirrors the persist operation: Do and Redo call PersistFavorite with false on the queued worker
 * thread, and Undo calls it with true for the same items. The single item and the collection are
 * checked independently, although each constructor sets only one of them. Exceptions are rethrown,
 * so a failing item stops the loop and leaves the items after it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;


namespace ArcGIS.Desktop.Internal.Core.Operations
{
	public class UnPersistFavoritesItemOperation : Operation
	{
		Item _item = null;
		IEnumerable<Item> _items = null;

		public UnPersistFavoritesItemOperation(
			IEnumerable<Item> items)
		{
			_items = items;
		}

		public UnPersistFavoritesItemOperation(
			Item item)
		{
			_item = item;
		}

		public override string Name
		{
			get
			{
				// The name is the same for one item and for many.
				return OperationsResources.FavoriteItemOperationName_Unpersist;
			}
		}

		public override string Category
		{
			get
			{
				return OperationsResources.FavoriteIttemOperationCategory;
			}
		}

		protected internal override Task DoAsync()
		{
            return QueuedTask.Run(async () =>
            {
                await InternalDoAsync();
            });
		}

		protected internal override Task RedoAsync()
		{
			return QueuedTask.Run(async () =>
			{
				await InternalDoAsync();
			});
		}

		protected internal override Task UndoAsync()
		{
			return QueuedTask.Run(async () =>
			  {
				  await InternalUndoAsync();
			  });
		}

		private async Task InternalUndoAsync()
		{
			try
			{
				if (_item != null)
				{
					FavoritesManager.Current.PersistFavorite(_item, true);
				}

				if (_items != null)
				{
					// Undo re-enumerates the collection, so it restores whatever items it yields
					// at that time.
					foreach (Item item in _items)
					{
						FavoritesManager.Current.PersistFavorite(item, true);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		private async Task InternalDoAsync()
		{
			try
			{
				if (_item != null)
				{
					FavoritesManager.Current.PersistFavorite(_item, false);
				}

				if (_items != null)
				{
					// Items are unpersisted one by one in enumeration order; an exception here
					// leaves the earlier items already changed.
					foreach (Item item in _items)
					{
						FavoritesManager.Current.PersistFavorite(item, false);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

	}
}
