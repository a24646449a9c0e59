/*
 * Drag-and-drop for the explore list. StartDrag packs the parent's selected items and the dragged
 * item into a private payload. OnDragOver decides whether to highlight a target group or show an
 * insert line. OnDrop repeats that decision to choose a new parent id and insert index for
 * ExploreCategoriesViewModel.MoveItems. Both OnDragOver and OnDrop use IsOverTarget, which treats
 * the middle band of an item as "onto" and its edges as "between".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  internal sealed class ExploreViewDropHandler : DropHandlerBase, IDragSource
  {
    private ExploreCategoriesViewModel _parent;

    internal ExploreViewDropHandler(ExploreCategoriesViewModel parent)
    {
      _parent = parent;
    }

    private sealed class ExploreViewDragPayload
    {
      public IList ItemSelection { get; }
      public ExploreCategoryViewModel Source { get; }

      public ExploreViewDragPayload(IList selection, ExploreCategoryViewModel item)
      {
        ItemSelection = selection;
        Source = item;
      }
    }

    #region IDragSource Members

    public void StartDrag(DragInfo dragInfo)
    {
      // Effects start as None, so sources that are not explore items cannot be dragged.
      dragInfo.Effects = DragDropEffects.None;
      
      ExploreCategoryViewModel vm = dragInfo.SourceItem as ExploreCategoryViewModel;
      if (vm == null)
        return;

      dragInfo.Effects = DragDropEffects.Move;
      // The payload holds the parent's SelectedItems list itself rather than a copy, so it
      // reflects the selection at drop time.
      dragInfo.Data = new ExploreViewDragPayload(_parent.SelectedItems, vm);
    }
    #endregion

    #region DropHandler overrides

    /// <summary>
    /// Returns the first item and sets InsertIndex to 0 when the pointer is above the first item's
    /// bottom edge, otherwise returns the last item. Returns null if the target is not an
    /// ItemsControl or if its first or last container has not been generated.
    /// </summary>
    private ExploreCategoryViewModel TryDragToEnds(DropInfo dropInfo)
    {
      var visualTarget = dropInfo.VisualTarget;

      if (visualTarget is ItemsControl target && target != null)
      {
        FrameworkElement top = target.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement;
        FrameworkElement bottom = target.ItemContainerGenerator.ContainerFromIndex(target.Items.Count - 1) as FrameworkElement;

        Point loc = dropInfo.DragEventArgs.GetPosition(target);
        bool above(FrameworkElement elem)
        {
          // check if the drag position is above the bottom of the item
          Rect r = elem.TransformToVisual(target).TransformBounds(LayoutInformation.GetLayoutSlot(elem));

          // Compares the pointer with the item's layout slot, mapped into the target's
          // coordinates.
          return loc.Y < r.Y + r.Height;
        }

        if (top != null && bottom != null)
        {
          ExploreCategoryViewModel item;
          if (above(top) && above(bottom))
          {
            item = target.ItemContainerGenerator.ItemFromContainer(top) as ExploreCategoryViewModel;
            dropInfo.InsertIndex = 0;
          }
          else
          {
            item = target.ItemContainerGenerator.ItemFromContainer(bottom) as ExploreCategoryViewModel;
          }
            return item;
        }
      }
      return null;
    }

    public override void OnDragOver(DropInfo dropInfo)
    {
      dropInfo.Effects = DragDropEffects.None;
      dropInfo.DropTargetAdorner = null;
      if (dropInfo.DragInfo == null)
        return;

      ExploreViewDragPayload payload = dropInfo.Data as ExploreViewDragPayload;
      if (payload == null)
        return;

      // check if we landed on a ListBoxItem
      ExploreCategoryViewModel vm = dropInfo.TargetItem as ExploreCategoryViewModel;
      if (vm == null)
        return;

      // don't allow removing item out of the selection
      // since it is using the list
      if (payload.ItemSelection.Contains(vm))
        return;

      // check if any of the dragged items is a group
      bool isCategory = payload.ItemSelection.Cast<object>().Any(item => (item as ExploreCategoryViewModel).IsCategory == false);
      bool containerIsFirst = IsOverTarget(dropInfo, _parent.IndoorsItems.IndexOf(vm));

      // Only categories dragged onto the middle of a group highlight that group. The top or bottom
      // edge of any item shows an insert line. The middle of a category, or of a group while a
      // group is being dragged, leaves Effects at None.
      if (isCategory == false && vm.IsCategory == false && containerIsFirst)
      {
        // dropping categories onto a group highlights the target group
        dropInfo.Effects = DragDropEffects.Move;
        dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
      }
      else if (!containerIsFirst)
      {
        // enable insert on target category or group
        dropInfo.Effects = DragDropEffects.Move;
        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
      }
    }

    public override async void OnDrop(DropInfo dropInfo)
    {
      if (dropInfo == null)
        return;

      ExploreViewDragPayload payload = dropInfo.Data as ExploreViewDragPayload;
      if (payload == null)
        return;

      ExploreCategoryViewModel vm = dropInfo.TargetItem as ExploreCategoryViewModel;
      // check if we landed on a ListBoxItem
      if (vm == null)
        return;

      // don't allow removing item out of the selection
      // since it is using the list
      if (payload.ItemSelection.Contains(vm))
        return;

      string newParentId = "";
      // At the top level the drag-over rule is repeated to pick the new parent. Inside a group,
      // every drop stays in the selected group at the framework's insert index.
      if (!_parent.IsSubLevel)
      {
        bool isCategory = payload.ItemSelection.Cast<object>().Any(item => (item as ExploreCategoryViewModel).IsCategory == false);
        bool containerIsFirst = IsOverTarget(dropInfo, _parent.IndoorsItems.IndexOf(vm));

        if (isCategory == false && vm.IsCategory == false && containerIsFirst)
        {
          // add as children at the end of the target group
          dropInfo.InsertIndex = vm.ChildCount;
          newParentId = vm.Id;
        }
        else
        {
          // In every other case the items get the empty Guid as parent id and keep the framework's
          // InsertIndex.
          newParentId = Guid.Empty.ToString();
        }
      }
      else
      {
        newParentId = _parent.SelectedGroup.Id;
      }

      // Copying into a new list gives MoveItems a snapshot that later changes to SelectedItems do
      // not affect.
      List<object> itemSelection = new List<object>();
      foreach (object item in payload.ItemSelection)
        itemSelection.Add(item);
      await _parent.MoveItems(itemSelection, newParentId, dropInfo.InsertIndex);
    }

    /// <summary>
    /// Hit-tests the pointer to find its item container and returns true only inside that item's
    /// middle band. In a vertical list the top and bottom 15% are excluded, so a 40 px item counts
    /// as "over" only for 6 &lt; y &lt;= 34. A horizontal list excludes 10% of the width at each
    /// side.
    /// </summary>
    private bool IsOverTarget(DropInfo dropInfo, int targetItemIndex)
    {
      ItemsControl itemsControl = dropInfo.VisualTarget as ItemsControl;
      if (itemsControl != null)
      {
        UIElement uie = itemsControl.InputHitTest(dropInfo.DragEventArgs.GetPosition(itemsControl)) is DependencyObject hit ? ItemsControl.ContainerFromElement(itemsControl, hit) as UIElement : null;
        if (uie != null)
        {
          ItemsControl parentControl = ItemsControl.ItemsControlFromItemContainer(uie);
          if (parentControl == null)
            return false;

          if (dropInfo.VisualTargetOrientation == Orientation.Vertical)
          {
            double itemHeightOverrideSize = uie.RenderSize.Height * 0.15;
            Point itemOverPoint = dropInfo.DragEventArgs.GetPosition(uie);

            if (itemOverPoint.Y > itemHeightOverrideSize && itemOverPoint.Y <= (uie.RenderSize.Height - itemHeightOverrideSize))
            {
              return true;
            }
          }
          else
          {
            double itemWidthOverrideSize = uie.RenderSize.Width * 0.1;
            Point itemOverPoint = dropInfo.DragEventArgs.GetPosition(uie);

            if (itemOverPoint.X > itemWidthOverrideSize && itemOverPoint.X <= (uie.RenderSize.Width - itemWidthOverrideSize))
            {
              return true;
            }
          }
        }
      }
      return false;
    }
    #endregion
  }
}
