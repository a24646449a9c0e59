/*
 * Handles drag and drop for the task assistant tree, bound to one view model. Three payloads are
 * accepted: task project items from the catalog, a single task file from Windows, and tree items
 * dragged within the designer. OnDragOver only chooses the effect, adorner and visual target.
 * OnDrop resolves the target again with GetDropTarget and then opens, imports or moves the items.
 * A tree move goes to the target's DropAtIndex or DropOn, to its parent's DropOn, or, for root
 * positions, to the view model's MoveStandaloneObjects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog.Filters;
using ArcGIS.Desktop.Internal.TaskAssistant;
using ArcGIS.Desktop.TaskAssistant;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    internal class TaskViewDropHandler : TaskAssistantBaseDropHandler
    {
        TaskAssistantViewModel _vm;

        public TaskViewDropHandler(TaskAssistantViewModel viewModel)
        {
            this._vm = viewModel;
        }

        #region DragSource

        public override void StartDrag(DragInfo dragInfo)
        {
            // Items can be dragged only while the designer is enabled.
            if (!_vm.IsDesignerEnabled)
                return;

            base.StartDrag(dragInfo);
        }
        #endregion

        #region DropTarget
        public override void OnDragOver(DropInfo dropInfo)
        {
            // The effect starts as None, so every early return refuses the drop; only branches
            // that set Move accept it.
            dropInfo.Effects = DragDropEffects.None;

            if (dropInfo.Data == null)
                return;

            // A locked view model refuses every kind of drop, files included.
            if (_vm.IsLocked)
                return;

            IList dropObjectCollection = dropInfo.Data as IList;
            DataObject dropOjbectDataObject = dropInfo.Data as DataObject;
            TaskAssistantTreeViewItemViewModel dragTaskVM = dropInfo.Data as TaskAssistantTreeViewItemViewModel;

            if (dropObjectCollection == null && dropOjbectDataObject == null && dragTaskVM == null)
                return;

            // ProjectItems
            if (dropObjectCollection != null)
            {
                // Only the first element decides whether a project item collection is accepted.
                if (!(dropObjectCollection[0] is TaskProjectItem))
                    return;

                dropInfo.Effects = DragDropEffects.Move;
            }
            // Files
            else if (dropOjbectDataObject != null)
            { 

                if (!dropOjbectDataObject.GetDataPresent(DataFormats.FileDrop))
                    return;

                string[] dropPath = dropOjbectDataObject.GetData(DataFormats.FileDrop) as string[];
                if (dropPath.Count() > 1)
                    return;

                if (!dropPath[0].ToLower().EndsWith(TaskConstants.TaskFileExtWithDot.ToLower()))
                    return;

                dropInfo.Effects = DragDropEffects.Move;
            }
            // Within designer
            else if (dragTaskVM != null)
            {
                // The single dragged item is wrapped in a list because the drop target's Can and
                // Drop methods take an IList.
                IList dragCollection = new List<TaskAssistantTreeViewItemViewModel>();
                dragCollection.Add(dragTaskVM);

                // dropTargetInsertIndex is filled through ref by GetDropTarget relative to the
                // resolved target. dropTargetInsertIndex2 is the raw index from the drag framework
                // and is used for root-level checks.
                int dropTargetInsertIndex = -1;     // The index of where we will insert
                int dropTargetInsertIndex2 = dropInfo.InsertIndex;      // The index of where the items appears to be - We use this to determine the direction of drag/drop

                IProjectItemDropTarget dropTarget = GetDropTarget(dropInfo.TargetItem, dropInfo, ref dropTargetInsertIndex);
                // With no target, only items at the root or directly under a group may go on, and
                // they are dropped at the root.
                if (dropTarget == null && IsSpecialDragDropCase(dragTaskVM) == false)
                    return;

                // Can't drop Groups On Groups
                if (dropTarget is TaskAssistantGroupProjectItemViewModel && dragTaskVM is TaskAssistantGroupProjectItemViewModel)
                    return;


                //  The first part applies to the root level of the designer
                if (dropTarget == null)
                {
                    // A dragged group may be inserted only at an index up to the number of root
                    // groups. With 2 groups, index 2 is allowed and index 3 is refused.
                    var cntGroups = this._vm.Tasks.Count(i => i is TaskAssistantGroupProjectItemViewModel);

                    // Cannot drop groups below tasks
                    if (dragTaskVM is TaskAssistantGroupProjectItemViewModel && dropTargetInsertIndex2 > cntGroups)
                        return;

                    // cannot drop at the same spot, or one above it.
                    if (dragTaskVM.Parent == null)
                    {
                        // Inserting a root item at its own index or the next one leaves it where
                        // it is, so both are refused. An item at 4 cannot drop at 4 or 5.
                        var cur = this._vm.Tasks.IndexOf(dragTaskVM);
                        if (dropTargetInsertIndex2 == cur + 1)
                            return;

                        if (dropTargetInsertIndex2 == cur)
                            return;
                    }

                    // The raw index is written back to dropInfo, so the insert adorner shows at
                    // that root position.
                    dropTargetInsertIndex = dropTargetInsertIndex2;
                    dropInfo.InsertIndex = dropTargetInsertIndex;
                    dropInfo.Effects = DragDropEffects.Move;

                    dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                    return;
                }

                // Check if its a dragging within an item
                if (dropTarget.CanDropAtIndex(dragCollection, dropTargetInsertIndex))
                {
                    // An insert at an index inside the target is tried first. After that come a
                    // drop onto the target, then onto the target's parent, then the root special
                    // case.
                    dropInfo.Effects = DragDropEffects.Move;

                    dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;

                    if (dropInfo.TargetItem == dropTarget)
                    {
                        // When the resolved target is the item under the cursor, the adorner moves
                        // to a TreeViewItem found under that visual.
                        dropInfo.VisualTargetItem = FindVisualChild<TreeViewItem>(dropInfo.VisualTargetItem);                        
                    }
                }
                else if (dropTarget.CanDropOn(dragCollection))
                {
                    dropInfo.Effects = DragDropEffects.Move;

                    dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;

                    if (dropInfo.TargetItem != dropTarget)
                    {
                        dropInfo.VisualTargetItem = FindVisualChild<TreeViewItem>(dropInfo.VisualTarget, dropTarget);

                    }
                }
                else
                {
                    // This assumes every drop target here is a tree item view model, and takes its
                    // parent.
                    var parent = (dropTarget as TaskAssistantTreeViewItemViewModel).Parent;
                    if (parent != null && parent.CanDropOn(dragCollection))
                    {
                        dropInfo.Effects = DragDropEffects.Move;

                        dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;

                        dropInfo.VisualTargetItem = FindVisualChild<TreeViewItem>(dropInfo.VisualTarget, parent);
                        return;
                    }


                    // This is the case for the root level group. IT should be allowed, but does'nt have a ProjectItem wrapper
                    if (parent == null && IsSpecialDragDropCase(dragTaskVM))
                    {
                        // A parent-less target with a root-level dragged item is accepted as an
                        // insert. If neither this nor the parent case applies, the effect stays
                        // None.
                        dropInfo.Effects = DragDropEffects.Move;

                        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                    }
                }

            }
        }

        /// <summary>
        /// Returns true for items at the root and for items directly under a group; deeper items
        /// return false.
        /// </summary>
        private bool IsSpecialDragDropCase(TaskAssistantTreeViewItemViewModel pivm)
        {
            // Root level group/task
            if (pivm.Parent == null)
                return true;

            // Root level task
            if (pivm.Parent is TaskAssistantGroupProjectItemViewModel)
                return true;

            return false;
        }

        public override async void OnDrop(DropInfo dropData)
        {
            if(dropData.Items == null)
                return;

            // The first item's data alone decides which kind of drop this is.
            TaskProjectItem dropTask = dropData.Items[0].Data as TaskProjectItem;
            string dropPath = dropData.Items[0].Data as string;                         // Comes from Windows File Drag drop
            TaskAssistantTreeViewItemViewModel dragTask = dropData.Items[0].Data as TaskAssistantTreeViewItemViewModel;

            if (dropTask != null)
            {
                // A task file that belongs to the project opens its view; any other task item is
                // imported.
                if (dropTask.IsProjectTaskFile())
                    (dropTask as IItemInternal).OpenView();
                else
                    await dropTask.ImportTaskFile();
            }
            else if (dropPath != null)
            {
                this._vm.ImportTaskFile(dropPath, true);
            }
            else if (dragTask != null)
            {
                int dropTargetInsertIndex = dropData.InsertIndex;
                // Null is passed instead of the DropInfo, and the index comes from the drop data.
                IProjectItemDropTarget dropTarget = GetDropTarget(dropData.TargetItem, null, ref dropTargetInsertIndex);


                // All dragged items are gathered here, while OnDragOver checked only one.
                IList dragCollection = new List<object>();
                foreach (DropDataItem ddi in dropData.Items)
                {
                    dragCollection.Add(ddi.Data);
                }

                // Can't drop Groups On Groups
                if (dropTarget is TaskAssistantGroupProjectItemViewModel && dragTask is TaskAssistantGroupProjectItemViewModel)
                {
                    // group being dropped onto it, has children
                    if ((dropTarget as TaskAssistantTreeViewItemViewModel).Children.Count > 0)
                    {
                        var tgtPosition = this._vm.Tasks.IndexOf(dropTarget as TaskAssistantTreeViewItemViewModel);
                        var srcPosition = this._vm.Tasks.IndexOf(dragTask);
                        dropData.InsertIndex = tgtPosition;
                    }

                    // Clearing the target sends a group dropped on a group to
                    // MoveStandaloneObjects at the root. If the target group has children, the
                    // insert index was just set to its root position, so a target at index 1
                    // inserts at 1; otherwise the framework's index stands.
                    dropTarget = null;
                }

                if (dropTarget != null)
                {
                    if (dropTarget.CanDropAtIndex(dragCollection, dropTargetInsertIndex))
                        dropTarget.DropAtIndex(dragCollection, dropTargetInsertIndex);
                    else if (dropTarget.CanDropOn(dragCollection))
                        dropTarget.DropOn(dragCollection);
                    else
                    {
                        var parent = (dropTarget as TaskAssistantTreeViewItemViewModel).Parent;
                        if (parent != null && parent.CanDropOn(dragCollection))
                            parent.DropOn(dragCollection);
                    }
                }
                else
                {

                    TaskAssistantTreeViewItemViewModel[] items = new TaskAssistantTreeViewItemViewModel[dragCollection.Count];
                    for (int i = 0; i < dragCollection.Count; i++)
                    {
                        // Items that are not tree item view models become null entries.
                        items[i] = dragCollection[i] as TaskAssistantTreeViewItemViewModel;
                    }

                    // This uses dropData.InsertIndex, which may have been reset above, rather than
                    // the index from GetDropTarget.
                    await this._vm.MoveStandaloneObjects(items, dropData.InsertIndex);
                }

            }

        }
        #endregion

    }
}
