/*
 * Static helpers that the project item operations use to name, copy, add, remove, refresh and
 * delete project items. Most failures become return values: null from the item-returning methods,
 * false from the file helpers, and a completed task from GlobalRefresh. The Async add and remove
 * variants run the project call on the queued worker thread, while the others call the project
 * directly. File copy and delete run as thread-pool tasks. AddProjectItemAsync yields false when
 * there is no current project.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core.Operations
{
	public static class ProjectOperationHelpers
	{
		public static async Task<ItemInfoValue?> GetChildFilename(ItemInfoValue child)
		{
			ItemInfoValue? childPath = null;
			try
			{
			    // Asks the project for a new path for a file-based item, built from child.name
			    // with the paste appendage text; any exception gives null.
			    childPath = await ((IInternalProject) CoreModule.CurrentProject).TryNewProjectItemPathForFileBasedItemsAddCount(child, child.name, OperationsResources.ProjectItemPasteFileAppendage);

			}
			catch (Exception)
			{
				return null;
			}
			return childPath;
		}

		public static Task<bool> CopyFile(ItemInfoValue child, ItemInfoValue newChild)
		{
			return Task.Run(() =>
			{
				try
				{
					// File.Copy without overwrite throws if the target already exists, so that
					// case returns false.
					File.Copy(child.catalogPath, newChild.catalogPath);
				}
				catch
				{
					return false;
				}
				return true;
			});
		}

		public static Task<bool> AddProjectItemAsync(string containerType, string path, string name, string data = null)
		{
			return
				QueuedTask.Run(
					() => CoreModule.CurrentProject?.InternalAddProjectItem(containerType, path, name, data) ?? false);
		}
		public static bool AddProjectItem(string containerType, string path, string name, string data = null)
		{
			return CoreModule.CurrentProject.InternalAddProjectItem(containerType, path, name, data);
		}

		public static Task<bool> RemoveProjectItemAsync(string type, string path)
		{
			return
				QueuedTask.Run(
					() => CoreModule.CurrentProject.RemoveProjectItem(type, path));
		}

		public static bool RemoveProjectItem(string type, string path)
		{
			return CoreModule.CurrentProject.RemoveProjectItem(type, path);
		}
		public static async Task<Item> AddToProject(string containerType, ItemInfoValue child)
		{
			Item projectItem = null;
			try
			{
				// The cached item is created first because its Path and Name feed the add call; if
				// creation throws, nothing is added.
				projectItem = ItemCacheFactory.Current.CreateCachedProjectItem(child, false);
			}
			catch (Exception)
			{
				return null;
			}

			try
			{
				bool added = await
					QueuedTask.Run(
						() => CoreModule.CurrentProject.InternalAddProjectItem(containerType, projectItem.Path, projectItem.Name, null));

				// The project declined the add, so the cached item is not returned.
				if (!added)
					return null;
				return projectItem;
			}
			catch (Exception)
			{
				
			}
			return null;
		}
		
		internal static Task GlobalRefresh(Item projectItem)
		{
			try
			{
			    // Refreshes the folder that contains the item, not the item itself: an item at
			    // data\roads.shp refreshes data. A null item throws here and ends in a completed
			    // task.
			    var globalPath = Path.GetDirectoryName(projectItem.Path);
			    return CoreModule.CurrentProject.RefreshProjectItemsAsyncImpl(globalPath);
			}
			catch (Exception)
			{
			}

            return Task.FromResult(0);
        }

		internal static Task<bool> DeleteFile(string path)
		{
			return Task.Run(() =>
			{
				try
				{
					// File.Delete does not throw for a missing file in an existing directory, so
					// that case also returns true.
					File.Delete(path);
				}
				catch (Exception)
				{
					return false;
				}
				return true;
			});
		}

	}
}
