using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Filters;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal class StepViewDropHandler : TaskAssistantBaseDropHandler
	{
    #region Fields
		private TaskAssistantTaskViewModel _vm;
		private int _cachedIndex = -1;
		#endregion

		public StepViewDropHandler(TaskAssistantTaskViewModel viewModel)
		{
			_vm = viewModel;
		}

    public override void StartDrag(DragInfo dragInfo)
    {
			// stop drags if designer is disabled (i.e. making modification to the framework task file)
			if (!_vm.IsDesignerEnabled)
				return;

			base.StartDrag(dragInfo);
    }

    public override void OnDragOver(DropInfo dropInfo)
    {
			// assume initial state so you can adapt as reacting to different situations
			dropInfo.Effects = DragDropEffects.None;
			// data is auto populate from DropInfo
			if (dropInfo.Data == null)
				return;
			TaskAssistantTreeViewItemViewModel data = dropInfo.Data as TaskAssistantTreeViewItemViewModel;
			if (data is null)
				return;

			// Wrapped in a list because the target checks take a collection of items.
			IList hoverItems = new List<TaskAssistantTreeViewItemViewModel>();
			hoverItems.Add(data);

			// Reset on every drag-over so a value from an earlier hover never leaks into OnDrop.
			_cachedIndex = -1;
			int retIndex = -1;
			int dropIndex = dropInfo.InsertIndex;
			IProjectItemDropTarget treeViewItemVM = this.GetDropTarget(dropInfo.TargetItem, dropInfo, ref retIndex);

			// handle special dragDrop where root items may be present but we still want to support it
			if (treeViewItemVM == null && !this.IsSpecialDragDropCase(data))
				return;

			// only allow palette items to drop in the task and never be nested palette items inside each other
			TaskAssistantTreeViewItemViewModel targetViewModel = treeViewItemVM as TaskAssistantTreeViewItemViewModel;
			// Rejects nesting one palette group inside another; Effects stays None.
			if ( targetViewModel != null && (targetViewModel.Model is TaskAssistantPaletteItem) && (data.Model is TaskAssistantPaletteItem) )
			{
				return;
			}

			// no specific target - drop into the task itself
			if (treeViewItemVM == null)
			{
				// Below the last entry, the InsertIndex from the panel already points past the
				// end; anywhere else over empty task space, the item goes to the top at index 0.
				if (!this.DoingBottomMostDrop(dropInfo, this._vm.CurrentTask as object))
				{
					dropInfo.InsertIndex = 0;
					this._cachedIndex = 0;
				}

				dropInfo.Effects = DragDropEffects.Move;
				dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
				return;
			}

			// drop is located at position (example Step Target View 3)
			// hence the index we need to return is the 4th item or index 3
			if (treeViewItemVM.CanDropAtIndex(hoverItems, retIndex))
			{
				// Tyring to move an item within the same location
				if (data.Parent == null)
					return;

				// if hovering around the same view where the data came from lets
				// not do a canDrop / insert adorner appearance
				int sourceIndex = data.Parent.Children.IndexOf(data);
				// Dropping right after its own position would leave the item where it is, so no
				// insert adorner is shown; for example, an item at index 2 hovered at insert index
				// 3.
				if (data.Parent == treeViewItemVM
					&& dropIndex == sourceIndex + 1)
				{
					return;
				}
				
				dropInfo.Effects = DragDropEffects.Move;
				dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;

				// let adorner be that of the ROOT task view if hovering over a specific TaskView.
				// this is a property required for the railing like adorner effects
				if (dropInfo.TargetItem == treeViewItemVM)
					dropInfo.VisualTargetItem = (UIElement)FindVisualChild<TreeViewItem>(dropInfo.VisualTargetItem, null);
			}
			else if (treeViewItemVM.CanDropOn(hoverItems))
			{
				dropInfo.Effects = DragDropEffects.Move;
				dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;

				// highlight the entire TaskView as adorner visual if we are not 
				// hovering over the TaskView
				if (dropInfo.TargetItem != treeViewItemVM)
				{
					dropInfo.VisualTargetItem = (UIElement)FindVisualChild<TreeViewItem>(dropInfo.VisualTarget, treeViewItemVM);
				}
			}
			else
			{
				// also check this item's parent
				IProjectItemDropTarget target = (treeViewItemVM as TaskAssistantTreeViewItemViewModel).Parent;
				// When the hovered item accepts neither insertion nor a drop, its parent may still
				// accept the items as a whole, highlighted on the parent's container.
				if (target != null && target.CanDropOn(hoverItems))
				{
					dropInfo.Effects = DragDropEffects.Move;
					dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
					dropInfo.VisualTargetItem = (UIElement)FindVisualChild<TreeViewItem>(dropInfo.VisualTarget, target);
				}
			}
    }

    public override void OnDrop(DropInfo dropData)
    {
			// data is out of bounds
			if (dropData.Items == null)
				return;
			// data is null
			var dropDataItem0 = dropData.Items[0].Data;
			// Only the first item's type is checked; every item's data is still passed on to the
			// target.
			if (dropDataItem0 == null)
				return;
			// data is not expected viewModel
			TaskAssistantTreeViewItemViewModel data = dropDataItem0 as TaskAssistantTreeViewItemViewModel;
			if (data is null)
				return;

			// this is where the heavy lifting needs to take place
			// methods to override
			// IProjectItemDropTarget.CanDropAtIndex
			// IProjectItemDropTarget.DropAtIndex
			// IProjectItemDropTarget.CanDropOn
			// IProjectItemDropTarget.DropOn

			// if a user wants to define the type of post process pipe, it can be added here by overriding
			// the relevant CanDropOn/Drop logic for a specific target type.

			// find the drop target and the index
			int idx = dropData.InsertIndex;
			// Same lookup as OnDragOver, without DropInfo; idx starts from the panel's insert
			// index and may be rewritten.
			IProjectItemDropTarget target = this.GetDropTarget(dropData.TargetItem, null, ref idx);

      // access to other data if need be - (i.e. modifier keys etc ...)
      #region Data
      IList dragData = new List<Object>();
			foreach (DropDataItem item in dropData.Items)
			{
				dragData.Add(item.Data);
			}
      #endregion

      // unwrap bottom index correctly when transfering palette items down under the TaskView
      TaskAssistantTreeViewItemViewModel targetViewModel = target as TaskAssistantTreeViewItemViewModel;
			if (targetViewModel != null && (targetViewModel.Model is TaskAssistantPaletteItem) && (data.Model is TaskAssistantPaletteItem))
			{
				// move items up in the index, once the runtime listens to the collection changes
				// it will move this properly up in the list
				// unfortunately we have to do this before we can call either of the .Drop methods to inform runtime
				// as to the new list order positioning
				if (targetViewModel.Children.Count > 0)
				{
					// Moving the drop index to the target group's own position in the task makes
					// the dragged group land before it instead of nesting inside it; this has to
					// happen before any Drop call so the runtime sees the new order.
					int insertionIdx = this._vm.CurrentTask.Children.IndexOf(targetViewModel);

					dropData.InsertIndex = insertionIdx;
				}

				// Clearing the target sends the drop to the root task branch below, which reads
				// InsertIndex or _cachedIndex rather than idx.
				target = null;
			}

			// now data has been prepped try actions normally
			if (target != null)
			{
	      // TaskView being hovered over.
		    if (target.CanDropAtIndex(dragData, idx))
		    {
			    target.DropAtIndex(dragData, idx);
					return;
		    }
		    // Adorned whole Viewitem
		    if (target.CanDropOn(dragData))
		    {
					target.DropOn(dragData);
					return;
		    }
		    // also check this item's parent
				target = ((target as TaskAssistantTreeViewItemViewModel).Parent);
		    if ((target != null))
		    {
			    if (target.CanDropOn(dragData))
			    {
				    target.DropOn(dragData);
					  return;
			    }
		    }
			}
			// use special index to bottom render view from root task ViewModel
			else
			{
				// With no specific target, the task itself receives the drop, first at an index,
				// then as a whole.
				IProjectItemDropTarget eVM = this._vm.CurrentTask as IProjectItemDropTarget;

				if (eVM != null)
				{
					idx = dropData.InsertIndex;

					// we need the cache to be -1 to not hijack the right indexing in the viewpanel.
					if (this._cachedIndex != -1)
					{
						// OnDragOver sets _cachedIndex to 0 only when the pointer sat over the
						// task with no target and not below the last entry; otherwise it stays -1
						// and the panel's InsertIndex is used unchanged.
						idx = this._cachedIndex;
					}

					if ( eVM.CanDropAtIndex(dragData, idx))
					{
						eVM.DropAtIndex(dragData, idx);
						return;
					}
					// Adorned whole Viewitem
          if (eVM.CanDropOn(dragData))
          {
            eVM.DropOn(dragData);
          }
        }
      }
	  }

		#region Helper Method
		private bool IsSpecialDragDropCase(TaskAssistantTreeViewItemViewModel treeViewItemVM)
		{
			// sanity
			if (treeViewItemVM?.Parent == null)
				return false;

      // if this is not a root TaskViewItem
      if (treeViewItemVM.Parent.Model is TaskAssistantTaskItem)
				return true;

      if (treeViewItemVM.Parent.Model is TaskAssistantPaletteItem)
        return true;

      return false;
		}

		// determine if the drop position is below the last item contained inside the task
		// and that item has children of its own.
		private bool DoingBottomMostDrop(DropInfo dropInfo, Object rootViewModel)
		{
			// Last() throws on an empty task, so this must only be reached while the task has at
			// least one child.
			TaskAssistantTreeViewItemViewModel rootItem = this._vm.CurrentTask.Children.Last() as TaskAssistantTreeViewItemViewModel;

			// sanity
			if (rootItem == null)
				return false;

			TreeViewItem rootStepItem = FindVisualChild<TreeViewItem>(dropInfo.VisualTarget, rootItem);
			Point mousePoint = dropInfo.DragEventArgs.GetPosition(rootStepItem);
			// Only counts as a bottom-most drop when the pointer is below the last entry's
			// container and that entry has child rows, since the container's height then includes
			// its expanded children.
			if (mousePoint.Y > rootStepItem.ActualHeight
				&& rootStepItem.Items.Count > 0)
			{
				return true;
			}

			return false;
		}
		#endregion
  }
}
