/*
 * Decides and carries out drops onto the Favorites list of a project pane view model. OnDragOver
 * chooses the allowed effect and adorner for three cases: clipboard items dropped on empty space,
 * file paths dragged from outside, and reordering a favorite within the list. OnDrop acts on the
 * same cases. It passes clipboard items to the pane's drop handler and queues a move operation for
 * a dragged favorite. Dropped files are resolved on the QueuedTask thread, then added one by one
 * as operations. Files that can't be resolved or added are gathered and reported together in one
 * warning box.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Framework;

using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Core
{
	internal class FavoriteDropHandler : Framework.Contracts.DropHandlerBase
	{
		private ProjectDockPaneVM _projectDockPaneVM;
		public FavoriteDropHandler(ProjectDockPaneVM projectDockPaneVM)
		{
			_projectDockPaneVM = projectDockPaneVM;
		}

		public override void OnDragOver(DropInfo dropInfo)
		{
			// Effects and adorner are reset first, so every early return leaves the drop refused
			// unless a branch explicitly allows it.
			dropInfo.Effects = DragDropEffects.None;
			dropInfo.DropTargetAdorner = null;

			// Clipboard items are accepted only over empty space, and only when the pane's drop
			// handler agrees they can become favorites.
			if ((dropInfo.Data is List<ClipboardItem>) && (dropInfo.TargetItem == null))
			{
				List<ClipboardItem> clipboardItems = dropInfo.Data as List<ClipboardItem>;
				if (clipboardItems != null)
				{
					if (_projectDockPaneVM.ProjectPaneDropHandler.CanAddToFavorites(clipboardItems))
					{
						dropInfo.Effects = DragDropEffects.Move;
					}
				}

				return;
			}

			// Without drag data from a view model the drag comes from outside, and it is allowed
			// when the payload carries at least one file path.
			if ((dropInfo.Data == null) || (dropInfo.DragInfo == null))
			{
				string[] files = dropInfo.DragEventArgs?.Data?.GetData(DataFormats.FileDrop) as string[];
				if (files?.Count() > 0)
				{
					dropInfo.Effects = DragDropEffects.Move;
					dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
				}
				return;
			}

			var sourceItemVM = dropInfo.DragInfo.SourceItem as ItemBaseVM;
			if (sourceItemVM == null)
				return;
			// Only items whose parent is the favorites list can be reordered here.
			if (!(sourceItemVM.Parent is FavoritesVM))
				return;
			//Do NOT allow drop if being dropped on top of itself
			int i = 0;
			foreach (var d in dropInfo.DragInfo.SourceCollection)
			{
				if (d == dropInfo.DragInfo.SourceItem)//Dragged item
				{
					// Example: the dragged item is third in the source collection (i is 2), so an
					// insert index of 2 or 3 would put it back where it is and the effect stays
					// None.
					if ((dropInfo.InsertIndex == i) || (dropInfo.InsertIndex == (i+1)))
						return;
				}
				i++;
			}

			var dropItemVM = dropInfo.TargetItem as ItemBaseVM;
			// The target must itself be a favorite, otherwise the drop is refused.
			if ((dropItemVM == null) || !(dropItemVM.Parent is FavoritesVM))
			{
				dropInfo.Effects = DragDropEffects.None;
				return;
			}
			dropInfo.Effects = DragDropEffects.Move;
			dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
		}

		public override async void OnDrop(DropInfo dropInfo)
		{
			if (dropInfo.Data == null)
				return;

			if (dropInfo.Data is List<ClipboardItem>)
			{
				_projectDockPaneVM.ProjectPaneDropHandler.DropFavoriteItems(dropInfo.Data as List<ClipboardItem>);
			}

			//always account for appending as 1 beyond the max insert Index.
			int dropIndex = dropInfo.InsertIndex;

			// A dragged favorite's project item means a reorder, and the move operation takes the
			// insert index directly.
			var item = (dropInfo.DragInfo?.SourceItem as ItemBaseVM)?.ProjectItem;

			if (item != null)
			{
				var op = new MoveFavoritesItemOperation(item, dropIndex);
				await CoreModule.OperationManager.DoAsync(op);
				return;
			}
			//Drop files into Favorites
			string[] files = dropInfo.DragEventArgs?.Data?.GetData(DataFormats.FileDrop) as string[];
			// Both lists are filled inside the QueuedTask lambda and read only after the await
			// returns.
			var itemsToAdd = new List<Item>();
			var badFiles = new List<string>();

			if (files?.Count() > 0)
			{
				//Have to build the list of items to be added on the MCT (it blocks)
				await QueuedTask.Run(() =>
				{
					var favMgr = (CoreModule.Current as IInternalCoreModule).GetFavoritesManager();
					foreach (var file in files)
					{
						var itemInfo = ItemInfoHelper.GetItemInfoValue(file);
						// A path with no item info, or one the favorites manager rejects, goes to
						// badFiles and the loop moves on to the next path.
						if (itemInfo == null)
						{
							badFiles.Add(file);
							continue;
						}
						if (favMgr.CanAddAsFavoriteItem(itemInfo.Value) == false)
						{
							badFiles.Add(file);
							continue;
						}
						//throws for none existent files, check before using
						var cachedItem = ItemCacheFactory.Current.CreateCachedProjectItem(itemInfo.Value);

						// Only results that are Item instances are queued for adding.
						if ((cachedItem != null) && (cachedItem as Item != null))
							itemsToAdd.Add(cachedItem);
						else
							badFiles.Add(file);
					}
				});

				//Now on the UI thread...
				if (itemsToAdd.Count() > 0)
				{
					foreach (var favItem in itemsToAdd)
					{
						// A second check on the type traits; items that fail it are skipped
						// without being reported as bad files.
						var traits = ItemTraits.GetTraits(favItem.TypeID);
						if (traits.Capabilities.CanAddAsFavorite)
						{
							var op = new AddFavoritesItemOperation(favItem, false, -1);//Insert at end
							await CoreModule.OperationManager.DoAsync(op);
						}
					}
				}

				// Builds a newline-separated list, so bad paths a and b give "a\nb".
				string badFilesMsg = string.Empty;
				foreach (var file in badFiles)
				{
					if (!string.IsNullOrEmpty(badFilesMsg))
						badFilesMsg += "\n";
					badFilesMsg += file;
				}
				if (badFiles.Count() > 0)
				{
					DialogManager.ShowMessageBox(badFilesMsg,
												 ArcGIS.Desktop.Internal.Core.Properties.Resources.AddToFavoritesByDropError,
												 MessageBoxButton.OK,
												 MessageBoxImage.Warning);
				}
			}
		}
	}
}
