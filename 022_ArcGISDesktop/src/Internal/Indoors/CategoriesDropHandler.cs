/*
 * Drag-and-drop for the categories tree: StartDrag checks the grabbed selection and wraps it in a
 * payload, OnDragOver decides whether the current position may receive it and which adorner to
 * show, and OnDrop works out the destination group and insert index, then moves the selected
 * items. StartDrag sets _isValidDragSource and OnDragOver checks it, so a drag must begin here for
 * any drop to be offered. When the pointer is over no item, TryDragToEnds maps the position to the
 * first or last container, so drops above or below the whole list still work. A drag starts only
 * when the selection is all groups or all categories.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Linq;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
  internal sealed class CategoriesDropHandler : DropHandlerBase, IDragSource
  {
    /// <summary>
    /// Set by StartDrag and read by OnDragOver; OnDrop checks only the payload type.
    /// </summary>
    private bool _isValidDragSource;
    private CategoriesGroupTreeViewModel _parent;

    internal CategoriesDropHandler(CategoriesGroupTreeViewModel parent)
    {
      _parent = parent;
    }

    public void StartDrag(DragInfo dragInfo)
    {
      _isValidDragSource = false;

      // Cast the list of items from the source tree view
      // Check if trying to drag root group
      TreeViewItemViewModel item = dragInfo.SourceItem as TreeViewItemViewModel;
      // Null items, items being renamed and the root group cannot be dragged.
      if (item is null || item.InEditMode ||
          (item is CategoryGroupViewModel && (item as CategoryGroupViewModel).IsRootItem))
      {
        dragInfo.Effects = DragDropEffects.None;
        _isValidDragSource = false;
        return;
      }
      
      _parent.SelectItem(item, true);

      // Mixed selections of groups and categories are refused; an empty selection would pass both
      // All checks.
      if (_parent.ItemSelection.SelectedItems.All(item => item is CategoryGroupViewModel) ||
          _parent.ItemSelection.SelectedItems.All(item => item is CategoryViewModel))
      {
        _isValidDragSource = true;
        dragInfo.Effects = DragDropEffects.Move;
        // The payload holds the parent's selection object and the grabbed item; OnDragOver reads
        // the selection from it.
        dragInfo.Data = new CategoriesTreeDragPayload(_parent.ItemSelection, item);
        return;
      }
      dragInfo.Effects = DragDropEffects.None;
      _isValidDragSource = false;
    }

    #region Private Class
    /// <summary>
    /// Being private, this type lets the payload type checks recognise only drags started by this
    /// handler.
    /// </summary>
    private sealed class CategoriesTreeDragPayload
    {
      public TreeViewSelection Selection { get; }
      public TreeViewItemViewModel Source { get; }
      public CategoriesTreeDragPayload(TreeViewSelection selection, TreeViewItemViewModel item)
      {
        Selection = selection;
        Source = item;
      }
    }
    #endregion

    /// <summary>
    /// With no item under the pointer: above the bottom edge of the first container gives above and
    /// InsertIndex 0; at or below the bottom edge of the last container gives below and InsertIndex
    /// = Count; otherwise the last item comes back with both flags false and InsertIndex unchanged.
    /// Example: three rows 20 high from y=0, so y=10 is above (index 0), y=70 is below (index 3)
    /// and y=30 gives the last item.
    /// </summary>
    private (CategoriesTreeViewItemViewModel item, bool above, bool below) TryDragToEnds(DropInfo dropInfo)
    {
      // make above all, below all work
      CategoriesTreeViewItemViewModel foundItem;
      bool above = false, below = false;
      UIElement uiTarget = dropInfo.VisualTarget;
      if (uiTarget is not ItemsControl itemsControl)
          return (null, false, false);

      FrameworkElement firstChild = itemsControl.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement;
      FrameworkElement lastChild = itemsControl.ItemContainerGenerator.ContainerFromIndex(itemsControl.Items.Count - 1) as FrameworkElement;
      Point loc = dropInfo.DragEventArgs.GetPosition(itemsControl);

      // above is inside the first TreeView item
      bool ContainsAbove(FrameworkElement elem)
      {
        // The layout slot is moved into the items control's coordinates so it can be compared with
        // loc.
        Rect bounds = elem.TransformToVisual(itemsControl).TransformBounds(LayoutInformation.GetLayoutSlot(elem));
        return loc.Y < bounds.Y + bounds.Height;
      }

      // below is inside the last TreeView item
      bool ContainsBelow(FrameworkElement elem)
      {
        Rect bounds = elem.TransformToVisual(itemsControl).TransformBounds(LayoutInformation.GetLayoutSlot(elem));
        return loc.Y >= bounds.Y + bounds.Height;
      }

      // Containers that are not generated, as in an empty list, come back null and end the search.
      if (firstChild == null || lastChild == null)
          return (null, false, false);

      // Above is tested first, so with a single row a point inside it counts as above.
      if (ContainsAbove(firstChild))
      {
        above = true;
        foundItem = itemsControl.ItemContainerGenerator.ItemFromContainer(firstChild) as CategoriesTreeViewItemViewModel;
        dropInfo.InsertIndex = 0;
      }
      else if (ContainsBelow(lastChild))
      {
        below = true;
        foundItem = itemsControl.ItemContainerGenerator.ItemFromContainer(lastChild) as CategoriesTreeViewItemViewModel;
        dropInfo.InsertIndex = itemsControl.Items.Count;
      }
      else
      {
        foundItem = itemsControl.ItemContainerGenerator.ItemFromContainer(lastChild) as CategoriesTreeViewItemViewModel;
      }

      return (foundItem, above, below);
    }

    public override void OnDragOver(DropInfo dropInfo)
    {
      if (dropInfo == null)
      {
        return;
      }

      // Reset on every call so each early return below shows a refused drop with no adorner.
      dropInfo.Effects = DragDropEffects.None;
      dropInfo.DropTargetAdorner = null;

      if (!(dropInfo.Data is CategoriesTreeDragPayload) || !_isValidDragSource)
      {
        return;
      }

      CategoriesTreeViewItemViewModel item = dropInfo.TargetItem as CategoriesTreeViewItemViewModel;
      CategoriesTreeDragPayload payload = dropInfo.Data as CategoriesTreeDragPayload;

      if (payload is null)
        return;

      bool above = false, below = false;

      if (item is null)
      {
        var result = TryDragToEnds(dropInfo);
        item = result.item;
        above = result.above;
        below = result.below;
      }

      // Items cannot be dropped onto one of the items being moved.
      if (item is null || payload.Selection.SelectedItems.Contains(item))
      {
        return;
      }
      
      var movingItems = payload.Selection.SelectedItems;
      
      // A single group dropped below the list while already the last child of its parent group
      // would not move, so it is refused.
      if (below && movingItems.Count == 1)
      {
        if (movingItems[0] is CategoryGroupViewModel CGVM && CGVM.Parent is CategoryGroupViewModel CGVM_parent && 
            CGVM.Index == CGVM_parent.Children.Count - 1)
        {
          return;
        }
      }

      // Dropping at index 0 of the root group accepts only categories.
      if (item is CategoryGroupViewModel &&
          (item as CategoryGroupViewModel).IsRootItem && dropInfo.InsertIndex == 0)
      {
        if (!movingItems.All(item => item is CategoryViewModel))
        {
          return;
        }
      }

      // Don't allow moving categories that belong to a group into a different group
      // Catches case when dropping onto a single category
      if (item is CategoryViewModel && (item as CategoryViewModel).GroupID != "")
      {
        // The target category has a non-empty GroupID, so it belongs to a group, and groups may
        // not be dropped onto it.
        bool isCategoryGroupType = false;
        if (movingItems.Count > 0)
        {
          isCategoryGroupType = movingItems.Any(item => item is CategoryGroupViewModel);
        }
        if (isCategoryGroupType)
        {
          return;
        }
      }
      
      // Only a categories-only selection can go inside a group.
      bool landsInCategoryGroup = true;
      if (movingItems.Count > 0)
      {
        landsInCategoryGroup = movingItems.All(item => item is CategoryViewModel);
      }

      bool hitGroupHeader = item is CategoryGroupViewModel;
      
      dropInfo.Effects = DragDropEffects.Move;
      dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
      
      // Categories over a group header show Highlight (drop into the group) instead of an insert
      // line when the root is the target, or when InsertIndex is not the slot just after the
      // header and the drop is not above. Example: header Index 2 with InsertIndex 2 highlights;
      // InsertIndex 3 draws a line.
      if (hitGroupHeader && landsInCategoryGroup && 
          ((dropInfo.InsertIndex != item.Index + 1 && !above) || (item as CategoryGroupViewModel).IsRootItem))
      {
        dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
      }
    }

    public override async void OnDrop(DropInfo dropInfo)
    {

      if (dropInfo == null)
      {
        return;
      };

      if (!(dropInfo.Data is CategoriesTreeDragPayload))
      {
        return;
      }

      // Get ViewModel we dropped on while inside a group
      CategoriesTreeViewItemViewModel targetItem = dropInfo.TargetItem as CategoriesTreeViewItemViewModel;
      bool above = false, below = false;

      if (targetItem is null)
      {
        var result = TryDragToEnds(dropInfo);
        targetItem = result.item;
        above = result.above;
        below = result.below;
        // With no target at all, the first entry of IndoorsGroups, the root, takes the drop.
        if (targetItem is null)
          targetItem = _parent.IndoorsGroups[0];
      }

      CategoryGroupViewModel newParent;

      if (targetItem is CategoryGroupViewModel cgvm)
      {
        // For cases when dragging below the root group but it doesn't have any categories
        if (above && cgvm.IsRootItem)
        {
          // Above the first row of the root: insert at the top of the root.
          newParent = cgvm;
          dropInfo.InsertIndex = 0;
        }
        // For cases when dragging below an empty root group but there are still groups below it
        else if (below && cgvm.IsRootItem)
        {
          // Below the last row with the root as target: append after the root's existing children.
          newParent = cgvm;
          dropInfo.InsertIndex = cgvm.Children.Count;
        }
        else
        {
          // Check if we are dragging and dropping inside of a group, otherwise insert to root group
          bool threeRowException = dropInfo.InsertIndex != cgvm.Index + 1 && !above;
          // Same test as the Highlight case in OnDragOver: when it holds, the items go at the end
          // of this group (InsertIndex = Children.Count); otherwise they go into the root group at
          // the original index. Example: group Index 1 with 4 children and InsertIndex 3 appends
          // at 4; InsertIndex 2 inserts into the root at 2.
          newParent = (threeRowException ? targetItem : _parent.IndoorsGroups[0]) as CategoryGroupViewModel;

          if (threeRowException)
            dropInfo.InsertIndex = cgvm.Children.Count;
        }
      }
      else
      {
        // Use the group the category belongs to, otherwise the root group
        if ((targetItem as CategoryViewModel).GroupID == "")
        {
          newParent = _parent.IndoorsGroups[0];
        }
        else
        {
          // Finds the category's group among the root's children by Id; no match gives null, and
          // nothing is moved.
          newParent = _parent.IndoorsGroups[0].Children.Cast<CategoriesTreeViewItemViewModel>().ToList().Where(x => x.Id == (targetItem as CategoryViewModel).GroupID).FirstOrDefault() as CategoryGroupViewModel;
        }
      }

      IList movingItems = new List<Object> { };
      // The selection is copied into a separate list before being handed to MoveItems.
      foreach (TreeViewItemViewModel item in _parent.ItemSelection.SelectedItems)
      {
        movingItems.Add(item);
      };
      
      // A null destination ends the drop silently.
      if (newParent != null)
        await newParent.MoveItems(movingItems, newParent.Id, dropInfo.InsertIndex);
    }
  }
}
