/*
 * Moves a favorite item to a new index as an undoable operation. Do and Redo call MoveFavoriteImpl
 * on the queued worker thread, which writes the item's previous position into _originIndex through
 * its ref parameter. Undo passes that position to UnDoMoveFavorite, so it depends on a Do having
 * run first; before that, _originIndex is still zero.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Operations
{
	public class MoveFavoritesItemOperation : Operation
	{
		Item _item = null;
		int _index;
		/// <summary>
		/// Written only by MoveFavoriteImpl and read only by undo.
		/// </summary>
		int _originIndex;

		public MoveFavoritesItemOperation(Item item, int index)
		{
			_item = item;
			_index = index;
		}

		public override string Name
		{
			get
			{
				return String.Format(OperationsResources.FavoriteItemOperationName_Move, _item.Name);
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
				// Moves the item back to the position recorded by the last Do or Redo; exceptions
				// propagate to the caller.
				FavoritesManager.Current.UnDoMoveFavorite(_item, _originIndex);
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
				// Exceptions are rethrown, so a failed move does not complete and is not put on
				// the undo stack.
				FavoritesManager.Current.MoveFavoriteImpl(_item, _index, ref _originIndex);
			}
			catch (Exception)
			{
				throw;
			}
		}

	}
}
