/*
 * Wraps adding one item or a collection of items to the current project as an undoable operation.
 * Do and Redo both go through InternalDoAsync, which adds the items on the queued worker thread
 * with the stored import parameters and then calls OnAddToProject on the UI scheduler. Undo goes
 * through InternalUndoAsync, which removes the same items. Each constructor sets only one of _item
 * and _items, and the single item is checked first in Name and in both paths. With no current
 * project, either path does nothing and returns an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.Operations
{
	public class AddProjectItemOperation : Operation
	{
		Item _item = null;
		IEnumerable<Item> _items = null;
		/// <summary>
		/// Passed to every AddProjectItem call; constructors without a parameters argument use
		/// ImportParameters.Default().
		/// </summary>
		ImportParameters _parameters = null;

		public AddProjectItemOperation(
			Item item)
		{
			_item = item;
			_parameters = ImportParameters.Default();
		}

		public AddProjectItemOperation(
			Item item,
			ImportParameters parameters)
		{
			_item = item;
			_parameters = parameters;
		}

		public AddProjectItemOperation(
			IEnumerable<Item> items)
		{
			_items = items;
			_parameters = ImportParameters.Default();
		}

		public AddProjectItemOperation(
	        IEnumerable<Item> items, 
            ImportParameters parameters)
		{
			_items = items;
			_parameters = parameters;
		}

		public override string Name
		{
			get
			{
				// A single item puts its name into the formatted text; a collection gets one fixed
				// text that does not include a count.
				return _item != null ? String.Format(OperationsResources.ProjectItemOperationName_Add, _item.Name) : OperationsResources.ProjectItemOperationAddMultiple;
			}
		}

		public override string Category
		{
			get
			{
				return OperationsResources.ProjectItemOperationCategory;
			}
		}

		protected internal override Task DoAsync()
		{
			return InternalDoAsync();
		}

		protected internal override Task RedoAsync()
		{
			return InternalDoAsync();
		}

		protected internal override Task UndoAsync()
		{
			return InternalUndoAsync();
		}


		private Task InternalUndoAsync()
		{
			Project project = Project.Current;
			if (project == null)
				return Task.FromResult(0);
			// The removal runs on the queued thread, and the returned task completes once every
			// item has been removed.
			try
			{
				if (_item != null)
				{
					return QueuedTask.Run(() =>
					{
						project.RemoveItem(_item as IProjectItem);
					});
				}
				else if (_items != null)
				{
					return QueuedTask.Run(() =>
					{
						foreach (Item item in _items)
						{
							project.RemoveItem(item as IProjectItem);
						}
					});
				}
			}
			catch (Exception ex)
			{

			}
			return Task.FromResult(0);
		}

		private Task InternalDoAsync()
		{
			Project project = Project.Current;
			if (project == null)
				return Task.FromResult(0);
			try
			{
				if (_item != null)
				{
					// An item that is not an IProjectItem is skipped: nothing is added and the
					// method falls through to a completed task.
					IProjectItem projectItem = _item as IProjectItem;
					if (projectItem != null)
					{
						Task task = QueuedTask.Run(() =>
						{
							((IInternalGISProjectItem)project).AddProjectItem(projectItem, _parameters);
						});
						// OnAddToProject runs on the UI scheduler after the add task completes
						// successfully; the returned task is the add itself, so callers may
						// finish before this notification runs.
						task.ContinueWith((r) =>
						{
							if (r.Status == TaskStatus.RanToCompletion)
								projectItem.OnAddToProject();
						}, QueuedTask.UIScheduler);
						return task;
					}
				}
				else if (_items != null)
				{
					Task task = QueuedTask.Run(() =>
					{
						foreach (Item item in _items)
						{
							// Items that are not IProjectItem are left out of the add and, below,
							// out of the notification.
							IProjectItem projectItem = item as IProjectItem;
							if (projectItem != null)
							{
								((IInternalGISProjectItem)project).AddProjectItem(projectItem, _parameters);
							}
						}
					});
					task.ContinueWith((r) =>
					{
						// If the add faulted or was canceled, no item is notified. The enumerable
						// is walked a second time here, so it must yield the same items again.
						if (r.Status != TaskStatus.RanToCompletion)
							return;
						foreach (Item item in _items)
						{
							IProjectItem projectItem = item as IProjectItem;
							if (projectItem != null)
							{
								projectItem.OnAddToProject();
							}
						}
					}, QueuedTask.UIScheduler);
					return task;
				}
			}
			catch (Exception ex)
			{

			}
			return Task.FromResult(0);
		}

	}
}
