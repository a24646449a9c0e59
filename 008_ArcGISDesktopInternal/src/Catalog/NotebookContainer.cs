using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.Geometry;

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.DragDrop;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Operations;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Container type for project .ipynb files
	/// </summary>
	[ProjectCanPasteAttribute("file_ipynb")]
	public sealed class NotebookContainer : ProjectItemContainer<NotebookItem>, IProjectItemAddRemove
    {
		#region Constants
		
		internal const string CONTAINER_TYPE = "Notebook";
		
		#endregion Constants
		
		#region Constructor
		
		internal NotebookContainer()
			:	base(CONTAINER_TYPE)
		{
			// The subscription is dropped only in the finalizer, so handlers keep running until
			// this container is collected.
			ProjectItemsChangedEvent.Subscribe(OnProjectItemChanged, false);
		}

		~NotebookContainer()
		{
			ProjectItemsChangedEvent.Unsubscribe(OnProjectItemChanged);
		}
		
		#endregion Constructor

		/// <summary>
		/// Clean up the container
		/// </summary>
		public sealed override void Dispose()
		{
			//call the base class to handle final container items
			base.Dispose();
		}

        public override bool CanDelete(IEnumerable<Item> items)
        {
            return DatabaseModule.Current.CanDeleteItems(items);
        }

        public override Task DeleteAsync(IEnumerable<Item> items)
		{
			// Passing true asks the database module to also remove the files, not just the project
			// entries.
			return (Catalog.DatabaseModule.Current.DeleteItemsAsync(items, true));
		}

		public override Task<bool> CopyAsync(IEnumerable<Item> items, IEnumerable<ClipboardItem> clipboardItems)
		{
			var firstItem = items.FirstOrDefault();
			if (firstItem != null)
			{
				// Only the first item sets the clipboard state, and copy reports success at once.
				DatabaseModule.Current.UpdateGDBClipboardStateForCopy(firstItem, true);
			}

			return Task.FromResult(true);
		}

		public override bool CanCopyPath(IEnumerable<ClipboardItem> clipboardItems)
		{
			return true;
		}

		/// <summary>
		/// Inquiry asking if the container can copy the given projectItems to the 
		/// clip-board.  Return false here to prevent copying.
		/// </summary>
		/// <param name="items">The Given list of projectItems to copy.</param>
		/// <returns>Whether the items can be copied or not.</returns>
		public override bool CanCopy(IEnumerable<ClipboardItem> items)
		{
			foreach (var item in items)
			{
				// Prefix match, so any type id beginning with file_ipynb is accepted; one other
				// type blocks the whole copy.
				if (!item.ItemInfoValue.typeID.StartsWith("file_ipynb"))
				{
					return false;
				}
			}
			return true;
		}

		#region Paste

		/// <summary>
		/// Paste the items in the system clipboard to the container.
		/// </summary>
		/// <param name="items">The items to paste results from clipboard or drag drop</param>
		/// <param name="targetItem">The decision from merged demands - destination project item</param>
		/// <returns>Task</returns>
		public override async Task PasteAsync(IEnumerable<ClipboardItem> items, Item targetItem)
		{
			ClipboardItem clipboardItem = items.FirstOrDefault();
			if (clipboardItem == null)
			{
				return;
			}

			bool isHomeFolder = false;
			bool isMove = false;

			// Check if the source and destination are the same
			try
			{
				// A notebook counts as already in the home folder when its parent directory equals
				// the home folder path, ignoring case.
				isHomeFolder = Directory.GetParent(clipboardItem.ItemInfoValue.catalogPath).ToString().Equals(Project.Current.HomeFolderPath, StringComparison.CurrentCultureIgnoreCase);
				// A move requires the source to be in the home folder and either Data marking cut
				// or move or a move or cut operation.
				isMove = isHomeFolder && !string.IsNullOrEmpty(clipboardItem.Data) && (clipboardItem.Data.Equals("IsMove", StringComparison.CurrentCultureIgnoreCase) || clipboardItem.Data.Equals("IsCut", StringComparison.CurrentCultureIgnoreCase) || clipboardItem.Operation == OperationMode.Move || clipboardItem.Operation == OperationMode.Cut);
				// This second, case-sensitive comparison stops a move onto itself; an exact path
				// match shows a message and aborts.
				if (isMove && System.IO.Path.GetDirectoryName(clipboardItem.ItemInfoValue.catalogPath) == Project.Current.HomeFolderPath)
				{
					MessageBox.Show(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.MoveToSameLocation, ArcGIS.Desktop.Internal.Catalog.Properties.Resources.MoveFailed);
					return;
				}
			}
			catch
			{
				// Any path error, such as a root path with no parent, cancels the paste without a
				// message.
				return;
			}

			Item parentItem = null;
			// The home folder item is the paste target; if it cannot be resolved, parentItem stays
			// null and nothing below pastes.
			ItemInfoValue? iiv2 = await ItemInfoHelper.GetItemInfoValue2Async(Project.Current.HomeFolderPath, string.Empty);
			if (iiv2 != null)
			{
				parentItem = ItemCacheFactory.Current.CreateCachedProjectItem(iiv2.Value, false);
			}

			if (isMove)
			{
				using (var progDlg = new ProgressDialog(Resources.MovingTitle, Resources.CancelingMessage, false))
				{
					var cpSource = new CancelableProgressorSource(progDlg);
					progDlg.Show();

					var srcPaths = new List<string>();
					var typeIDs = new List<string>();
					foreach (var i in items)
					{
						srcPaths.Add(i.ItemInfoValue.catalogPath);
						typeIDs.Add(i.ItemInfoValue.typeID);
					}

					try
					{
						// All clipboard items are moved in one call; the parent type id is empty
						// when the home folder could not be resolved.
						await ArcGIS.Desktop.Catalog.DatabaseConnectionManager.PasteAsync(srcPaths.ToArray(), typeIDs.ToArray(), Project.Current.HomeFolderPath, iiv2.HasValue ? parentItem.ItemInfoValue.typeID : "", true, cpSource.Progressor);
						await QueuedTask.Run(() =>
						{
							if (parentItem != null)
							{
								try
								{
									((IItemInternal)parentItem).Fetch(BrowseConcerns.Refresh);
									foreach (var i in items)
									{
										// Each moved file is registered by its file name under the
										// home folder, its new location after the move.
										string itemProjectPath = System.IO.Path.Combine(Project.Current.HomeFolderPath, System.IO.Path.GetFileName(i.ItemInfoValue.catalogPath));
										GeoDatabaseModule.AddNotebookProjectItem(itemProjectPath, false);
									}
								}
								catch (Exception ex)
								{
									MessageBox.Show(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.MoveFailed + ". " + ex.Message, ArcGIS.Desktop.Internal.Catalog.Properties.Resources.MoveFailed);
								}
							}
						});
						// A move never falls through to the copy paths below.
						return;
					}
					catch (InvalidMoveException ex)
					{
						MessageBox.Show(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.MoveFailed + ". " + ex.Message, ArcGIS.Desktop.Internal.Catalog.Properties.Resources.MoveFailed);
						return;
					}
					catch (Exception ex)
					{
						MessageBox.Show(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.MoveFailed + ". " + ex.Message, ArcGIS.Desktop.Internal.Catalog.Properties.Resources.MoveFailed);
						return;
					}
					finally
					{
						// The progress dialog is hidden on every exit, including the error returns
						// above.
						progDlg.Hide();
					}
				}
			}

			if (parentItem != null)
			{
				// One item uses GDBPaste, which honours isMove; several items use PasteMultiple
				// with move fixed to false.
				if (items.Count() == 1)
				{
					// Single Job
					ItemInfoValue iiv = clipboardItem.ItemInfoValue;
					try
					{
						await DatabaseModule.Current.GDBPaste(iiv, parentItem, isMove);
					}
					catch
					{
						// GDBPaste shows its own message before it throws "paste failed".
					}
				}
				else
				{
					// Multiple Jobs
					var values = new List<ItemInfoValue>();
					foreach (var item in items)
					{
						values.Add(item.ItemInfoValue);
					}
					try
					{
						await DatabaseModule.Current.PasteMultiple(values, parentItem, false, false);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Inquiry asking if the container can paste the items in the given 
		/// system-clipboard to the given target item.
		/// </summary>
		/// <param name="clipboardItems"></param>
		/// <param name="targetItem"></param>
		/// <param name="dragTooltip"></param>
		/// <returns></returns>
		public override bool CanPaste(IEnumerable<ClipboardItem> clipboardItems, Item targetItem, DragDropTooltip dragTooltip)
		{
			// Only valid notebook containers accept pastes, and only when the first clipboard
			// item's type id contains file_ipynb.
			if (null == targetItem || targetItem.IsInvalid)
				return false;

			//Restrict paste to only Notebook Containers
			if (!(targetItem is NotebookContainer) || clipboardItems.Count() == 0)
				return false;

			ClipboardItem clipboardItem = clipboardItems.FirstOrDefault();
			if (clipboardItem == null)
				return false;

			if (dragTooltip != null)
				dragTooltip.Type = DragDropType.MoveTo;

			var typeID = clipboardItem.ItemInfoValue.typeID.Contains("file_ipynb");
			return typeID;
		}

		#endregion Paste

		/// <summary>
		/// Routine when project items changed
		/// </summary>
		private void OnProjectItemChanged(ProjectItemsChangedEventArgs args)
		{
			List<Item> items = new List<Item>();
			var pi = args.ProjectItem;
			if (pi != null)
				items.Add(pi);
			else if (null != args.ProjectItemsCollection)
				items.AddRange(args.ProjectItemsCollection);

			if (NotifyCollectionChangedAction.Add == args.Action)
			{
				foreach (var pitem in items)
				{
					if (pitem != null)
					{
						var tp = pitem.GetType();
						// Compared by full type name, so only exact NotebookItem instances are
						// registered on add; other actions are ignored.
						if (tp != null && tp.FullName == "ArcGIS.Desktop.Internal.Catalog.NotebookItem")
						{
							GeoDatabaseModule.AddNotebookProjectItem(pitem.Path, false);
						}
					}
				}
			}
		}

		#region ProjectItems

		#region Create

		/// <summary>
		/// Create an item from the given name and path and set it as a child of this container.
		/// </summary>
		public override Item CreateItem(string name, string path, string containerType, string data)
		{
			Item item = CreateItemPrototype(name, path, containerType, data);
			if (item == null)
				return null;

			if (item is NotebookItem childItem)
				this.Add(childItem);

			return item;
		}

		/// <summary>
		/// Creates an item prototype (not added as a child)
		/// </summary>
		public override Item CreateItemPrototype(string name, string path, string containerType, string data)
        {
			//new child item
			if (string.IsNullOrEmpty(path))
				return null;

			// Only .ipynb paths are accepted, checked case-insensitively; others yield no item.
			if (System.IO.Path.GetExtension(path).ToLower() != ".ipynb")
				return null;

			ItemInfoValue iiv = new ItemInfoValue();

			string aname = name;
			try
			{
				string filenameNoExt = System.IO.Path.GetFileNameWithoutExtension(path);
				string ext = System.IO.Path.GetExtension(path);
				// When the given name matches the file name without extension, the extension is
				// appended; otherwise the file name from the path is used, so "Demo" with
				// "C:\p\demo.ipynb" gives "Demo.ipynb".
				if (string.Compare(name, filenameNoExt, true) == 0)
					aname = name + ext;
				else
					aname = System.IO.Path.GetFileName(path);
			}
			catch 
			{
				aname = name;
			}

			if (iiv.catalogPath == null && iiv.name == null || iiv.typeID == null)
				iiv.typeID = "file_ipynb";

			iiv.name = aname;
			iiv.title = aname;
			iiv.catalogPath = path;
			iiv.type = CONTAINER_TYPE;
			bool isInvalid = false;

			try
			{
				// Stored as seconds since 1970-01-01 UTC, as a decimal string.
				double time = (System.IO.File.GetLastWriteTimeUtc(path) - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
				iiv.lastModifiedTime = time.ToString();

				//Determine if file system item exists. Don't check if remote..
				System.Uri uri = new System.Uri(path);
				// Only local file paths are checked for existence; any exception, including an
				// invalid URI, also marks the item invalid.
				if (uri.IsFile)
				{
					if (!System.IO.File.Exists(path))
						isInvalid = true;
				}
			}
			catch
			{
				isInvalid = true;
			}

			//create the child item from the item info value
			Item childItem = ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);
			if (childItem == null)
				return null;

			((IItemInternal)childItem).PropertiesXml = data;
			((IProjectItemConsolidation)childItem).SetPathSaveRelative(true);
			childItem.IsInvalid = isInvalid;

			return childItem;
		}
		#endregion

		#region IProjectItemAddRemove implementation

		/// <summary>
		/// Preview the basedOn copy for a child of the container. 
		/// </summary>
		/// <param name="child">Source to copy based upon - typically newly browsed file or newly entered path name</param>
		/// <returns>the resolved item info value, or null</returns>
		/// <remarks>Calls GetChildFilename that resolves filename conflicts and returns a unique filename.
		/// </remarks>
		public async Task<ItemInfoValue?> PreviewAddChildAsync(ItemInfoValue child)
		{
			ItemInfoValue? resolved = await ProjectOperationHelpers.GetChildFilename(child);
			if (resolved == null)
				return null;

			return resolved;
		}

		/// <summary>
		/// Creates basedOn file copy for a child of the container with basedOn source and destination specifications.
		/// </summary>
		/// <param name="child">Source to copy - typically newly browsed file or newly entered path name</param>
		/// <param name="basedOn">Source to copy based upon - typically newly browsed file or newly entered path name</param>
		/// <returns>instantiates a new IProjectItem from the child</returns>
		public async Task<Item> AddChildAsync(ItemInfoValue child, ItemInfoValue? basedOn)
		{
			if (basedOn == null)
				throw new System.ArgumentNullException(nameof(basedOn));

			// The basedOn file is copied to the child's location before the child is added, so a
			// failed copy adds nothing.
			await ProjectOperationHelpers.CopyFile(basedOn.Value, child);
			Item projPaths = await ProjectOperationHelpers.AddToProject(CONTAINER_TYPE, child);
			if (projPaths == null)
				return null;

			return projPaths;
		}

		/// <summary>
		/// Deletes the file of the given child and removes it from the project.
		/// </summary>
		/// <returns></returns>
		public Task<bool> RemoveChildAsync(Item projectItem)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// The file is deleted first; if that throws, the project entry stays and false
					// is returned.
					System.IO.File.Delete(projectItem.Path);
				}
				catch (System.Exception)
				{
					return false;
				}
				// The item is removed from the project only after its file is gone.
				return Project.Current.RemoveProjectItem(CONTAINER_TYPE, projectItem.ItemInfoValue.catalogPath);
			});
		}

		#endregion IProjectItemAddRemove implementation
		#endregion
	}

}
