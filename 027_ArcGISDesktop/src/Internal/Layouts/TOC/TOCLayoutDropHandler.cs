/*
 * Handles drag and drop inside a layout's table of contents: starting a drag packages the current
 * selection, drag-over decides whether a drop is offered and how it is shown, and drop changes the
 * layout. StartDrag, OnDragOver and OnDrop each try a fixed chain of per-kind helpers and stop at
 * the first one that returns true, so a true result means the kind was claimed, even when the drag
 * is then refused by leaving Effects unset. Map TOC items are forwarded to the map TOC's own drop
 * handler. Elements are reordered or copied by z-order. Legend items, table frame fields, extent
 * indicators, map grids and profile frame entries are moved by editing a cloned CIM definition and
 * applying it through the layout's operation manager. OnDragOver may cache an adjusted target and
 * insert index, which the next OnDrop consumes and clears.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  /// <summary>
  /// Acts as both drag source and drop target for one layout view model; the two cache fields are
  /// instance state written by OnDragOver and read by OnDrop during the same drag.
  /// </summary>
  internal class TOCLayoutDropHandler : ArcGIS.Desktop.Framework.Contracts.DropHandlerBase, ArcGIS.Desktop.Framework.DragDrop.IDragSource
  {
    #region Fields
    /// <summary>
    /// Layout view model whose CanDragDrop, IsInSearchMode and IsFilterSet values gate StartDrag
    /// and OnDragOver on every call.
    /// </summary>
    protected TOCLayoutViewModelBase _layoutVM;
    /// <summary>
    /// Target item chosen by TOCUtils.AdjustDropInfoForBottommostDrops during the latest
    /// OnDragOver, or null when no adjustment was applied.
    /// </summary>
    protected object _cachedTargetItem = null;
    /// <summary>
    /// Insert index paired with _cachedTargetItem; -1 means nothing is cached, and OnDrop tests
    /// only this field to decide whether to use the cached pair.
    /// </summary>
    protected int _cachedInsertIndex = -1;
    #endregion

    #region Constructor
    /// <summary>
    /// The view model is stored without a null check, and StartDrag and OnDragOver dereference it
    /// on every call.
    /// </summary>
    public TOCLayoutDropHandler(TOCLayoutViewModelBase layoutVM)
    {
      this._layoutVM = layoutVM;
    }
    #endregion 

    #region Utility
    /// <summary>
    /// Resets both cache fields together, so OnDrop never pairs a target from one drag-over with an
    /// index from another.
    /// </summary>
    protected void ClearCache()
    {
      _cachedTargetItem = null;
      _cachedInsertIndex = -1;
    }
    #endregion Utility
    #region IDragSource Implementations

    /// <summary>
    /// Any source that is a TOCItemViewModel is handed to the drop handler of the TOC map view
    /// model found at or above it, and the drag counts as claimed; the cast assumes that handler is
    /// a TOCMapDropHandler.
    /// </summary>
    private bool StartDragMap(ArcGIS.Desktop.Framework.DragDrop.DragInfo dragInfo)
    {
      if (dragInfo.SourceItem is TOCItemViewModel sourceItem)
      {
        TOCMapViewModel mapVM = GetTOCMapViewModel(sourceItem);
        TOCMapDropHandler handler = mapVM.TOCDropHandler as TOCMapDropHandler;
        handler.StartDrag(dragInfo);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Packs the whole selection as an array of element view models, but only when every selected
    /// item is an element and all share one parent; mixed kinds or parents leave Effects and Data
    /// unset while still returning true, so no later helper offers the drag.
    /// </summary>
    private bool StartDragElement(ArcGIS.Desktop.Framework.DragDrop.DragInfo dragInfo)
    {
      if (dragInfo.SourceItem is not TOCElementViewModel elementItem)
        return false;

      // An element whose name is being edited claims the drag and offers nothing, so a mouse drag
      // inside the edit box does not start a move.
      if (elementItem.InEditMode)
        return true;

      TOCLayoutViewModelBase layoutVM = elementItem.FindParent<TOCLayoutViewModelBase>();
      TOCElementViewModel[] elementItems;
      TreeViewItemViewModel commonParent = null;

      // The array is sized to the selection, not to the source item; an empty selection yields an
      // empty array offered as a Move.
      elementItems = new TOCElementViewModel[layoutVM.ItemSelection.SelectedItems.Count];
      for (int i = 0; i < elementItems.Length; i++)
      {
        // Example: with two elements from one group and a legend item selected, the loop returns
        // here at the legend item, before any data is set.
        if (layoutVM.ItemSelection.SelectedItems[i] is not TOCElementViewModel element)
          return true;

        // The first selected element fixes the parent that every later one must match by
        // reference.
        if (commonParent == null)
          commonParent = element.Parent;
        else if (element.Parent != commonParent)
          return true;

        elementItems[i] = element;
      }

      // Move is the only effect offered here; whether the drop copies instead is decided at drop
      // time from the Ctrl key in OnDropElementAsync.
      dragInfo.Effects = DragDropEffects.Move;
      dragInfo.Data = elementItems;

      return true;
    }

    /// <summary>
    /// Same selection rule as for elements, applied to extent indicators: every selected item must
    /// be an extent indicator and all must share one parent.
    /// </summary>
    private bool StartDragExtentIndicator(ArcGIS.Desktop.Framework.DragDrop.DragInfo dragInfo)
    {
      if (dragInfo.SourceItem is not TOCExtentIndicatorViewModel extentIndicatorItem)
        return false;

      TOCLayoutViewModelBase layoutVM = extentIndicatorItem.FindParent<TOCLayoutViewModelBase>();
      TOCExtentIndicatorViewModel[] extentIndicatorItems;
      TreeViewItemViewModel commonParent = null;

      extentIndicatorItems = new TOCExtentIndicatorViewModel[layoutVM.ItemSelection.SelectedItems.Count];
      for (int i = 0; i < extentIndicatorItems.Length; i++)
      {
        if (layoutVM.ItemSelection.SelectedItems[i] is not TOCExtentIndicatorViewModel extentIndicator)
          return true;

        if (commonParent == null)
          commonParent = extentIndicator.Parent;
        else if (extentIndicator.Parent != commonParent)
          return true;

        extentIndicatorItems[i] = extentIndicator;
      }

      dragInfo.Effects = DragDropEffects.Move;
      dragInfo.Data = extentIndicatorItems;

      return true;
    }

    /// <summary>
    /// Same selection rule, applied to map grids.
    /// </summary>
    private bool StartDragMapGrid(ArcGIS.Desktop.Framework.DragDrop.DragInfo dragInfo)
    {
      if (dragInfo.SourceItem is not TOCMapGridViewModel mapGridItem)
        return false;

      TOCLayoutViewModelBase layoutVM = mapGridItem.FindParent<TOCLayoutViewModelBase>();
      TOCMapGridViewModel[] mapGridItems;
      TreeViewItemViewModel commonParent = null;

      mapGridItems = new TOCMapGridViewModel[layoutVM.ItemSelection.SelectedItems.Count];
      for (int i = 0; i < mapGridItems.Length; i++)
      {
        if (layoutVM.ItemSelection.SelectedItems[i] is not TOCMapGridViewModel mapGrid)
          return true;

        if (commonParent == null)
          commonParent = mapGrid.Parent;
        else if (mapGrid.Parent != commonParent)
          return true;

        mapGridItems[i] = mapGrid;
      }

      dragInfo.Effects = DragDropEffects.Move;
      dragInfo.Data = mapGridItems;

      return true;
    }

    /// <summary>
    /// Same selection rule, applied to legend items; the parent is compared directly, so items
    /// under different category nodes of one legend are refused.
    /// </summary>
    private bool StartDragLegendItem(ArcGIS.Desktop.Framework.DragDrop.DragInfo dragInfo)
    {
      if (dragInfo.SourceItem is not TOCLegendItemViewModel legendItem)
        return false;

      TOCLayoutViewModelBase layoutVM = legendItem.FindParent<TOCLayoutViewModelBase>();
      TOCLegendItemViewModel[] legendItems;
      TreeViewItemViewModel commonParent = null;

      legendItems = new TOCLegendItemViewModel[layoutVM.ItemSelection.SelectedItems.Count];
      for (int i = 0; i < legendItems.Length; i++)
      {
        if (layoutVM.ItemSelection.SelectedItems[i] is not TOCLegendItemViewModel legend)
          return true;

        if (commonParent == null)
          commonParent = legend.Parent;
        else if (legend.Parent != commonParent)
          return true;

        legendItems[i] = legend;
      }

      dragInfo.Effects = DragDropEffects.Move;
      dragInfo.Data = legendItems;

      return true;
    }

    /// <summary>
    /// Same selection rule, applied to table frame fields.
    /// </summary>
    private bool StartDragTableFrameField(ArcGIS.Desktop.Framework.DragDrop.DragInfo dragInfo)
    {
      if (dragInfo.SourceItem is not TOCTableFrameFieldViewModel tableFrameFieldItem)
        return false;

      TOCLayoutViewModelBase layoutVM = tableFrameFieldItem.FindParent<TOCLayoutViewModelBase>();
      TOCTableFrameFieldViewModel[] legendItems;
      TreeViewItemViewModel commonParent = null;

      legendItems = new TOCTableFrameFieldViewModel[layoutVM.ItemSelection.SelectedItems.Count];
      for (int i = 0; i < legendItems.Length; i++)
      {
        if (layoutVM.ItemSelection.SelectedItems[i] is not TOCTableFrameFieldViewModel tableFrameField)
          return true;

        if (commonParent == null)
          commonParent = tableFrameField.Parent;
        else if (tableFrameField.Parent != commonParent)
          return true;

        legendItems[i] = tableFrameField;
      }

      dragInfo.Effects = DragDropEffects.Move;
      dragInfo.Data = legendItems;

      return true;
    }
    /// <summary>
    /// Same selection rule, applied to profile frame OIS surfaces.
    /// </summary>
    private bool StartDragProfileFrameOIS(ArcGIS.Desktop.Framework.DragDrop.DragInfo dragInfo)
    {
      if (dragInfo.SourceItem is not TOCProfileFrameOISViewModel profileFrameOISItem)
        return false;

      TOCLayoutViewModelBase layoutVM = profileFrameOISItem.FindParent<TOCLayoutViewModelBase>();
      TOCProfileFrameOISViewModel[] profileFrameOISItems;
      TreeViewItemViewModel commonParent = null;
      profileFrameOISItems = new TOCProfileFrameOISViewModel[layoutVM.ItemSelection.SelectedItems.Count];
      for (int i = 0; i < profileFrameOISItems.Length; i++)
      {
        if (layoutVM.ItemSelection.SelectedItems[i] is not TOCProfileFrameOISViewModel profileFrameOIS)
          return true;
        if (commonParent == null)
          commonParent = profileFrameOIS.Parent;
        else if (profileFrameOIS.Parent != commonParent)
          return true;
        profileFrameOISItems[i] = profileFrameOIS;
      }
      dragInfo.Effects = DragDropEffects.Move;
      dragInfo.Data = profileFrameOISItems;
      return true;
    }    
    /// <summary>
    /// Same selection rule, applied to profile frame obstacles.
    /// </summary>
    private bool StartDragProfileFrameObstacle(ArcGIS.Desktop.Framework.DragDrop.DragInfo dragInfo)
    {
      if (dragInfo.SourceItem is not TOCProfileFrameObstacleViewModel profileFrameObstacleItem)
        return false;

      TOCLayoutViewModelBase layoutVM = profileFrameObstacleItem.FindParent<TOCLayoutViewModelBase>();
      TOCProfileFrameObstacleViewModel[] profileFrameObstacleItems;
      TreeViewItemViewModel commonParent = null;
      profileFrameObstacleItems = new TOCProfileFrameObstacleViewModel[layoutVM.ItemSelection.SelectedItems.Count];
      for (int i = 0; i < profileFrameObstacleItems.Length; i++)
      {
        if (layoutVM.ItemSelection.SelectedItems[i] is not TOCProfileFrameObstacleViewModel profileFrameObstacle)
          return true;
        if (commonParent == null)
          commonParent = profileFrameObstacle.Parent;
        else if (profileFrameObstacle.Parent != commonParent)
          return true;
        profileFrameObstacleItems[i] = profileFrameObstacle;
      }
      dragInfo.Effects = DragDropEffects.Move;
      dragInfo.Data = profileFrameObstacleItems;
      return true;
    }

    /// <summary>
    /// Helpers are tried in a fixed order and the first that returns true ends the search;
    /// StartDragMap runs first, so any TOCItemViewModel source goes to the map handler before the
    /// layout-specific kinds are checked. When no helper claims the source, dragInfo is left as it
    /// arrived.
    /// </summary>
    public virtual void StartDrag(ArcGIS.Desktop.Framework.DragDrop.DragInfo dragInfo)
    {
      // Checks if drag & drop is enabled for the layout.
      if (!_layoutVM.CanDragDrop)
        return;

      if (StartDragMap(dragInfo))
        return;
      if (StartDragElement(dragInfo))
        return;

      if (StartDragTableFrameField(dragInfo))
        return;

      if (StartDragLegendItem(dragInfo))
        return;

      if (StartDragExtentIndicator(dragInfo))
        return;

      if (StartDragMapGrid(dragInfo))
        return;

      if (StartDragProfileFrameOIS(dragInfo))
        return;

      if (StartDragProfileFrameObstacle(dragInfo))
        return;
    }

    #endregion

    #region IDropTarget Implementations

    /// <summary>
    /// Forwards the drag-over to the map TOC's handler when either the dragged data or the target
    /// is a TOCItemViewModel, lending it this handler's cached position for the length of the call.
    /// Any exception from the map handler is swallowed, so a failure there only leaves the drop
    /// feedback unchanged.
    /// </summary>
    private bool OnDragOverMap(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo)
    {
      if (dropInfo.Data is TOCItemViewModel)
      {
        // Map data over a non-map target is claimed without setting Effects, so the
        // layout-specific checks never see it.
        if (dropInfo.TargetItem is not TOCItemViewModel)
          return true;

        TOCMapViewModel mapVM = GetTOCMapViewModel(dropInfo.TargetItem as TOCItemViewModel);
        // SetCache and ClearCache bracket the call, so the map handler uses the layout's cached
        // position only during this drag-over; a -1 index passes through when nothing was cached.
        try
        {
          (mapVM.TOCDropHandler as TOCMapDropHandler).SetCache(_cachedTargetItem, _cachedInsertIndex);
          mapVM.TOCDropHandler.OnDragOver(dropInfo);
          (mapVM.TOCDropHandler as TOCMapDropHandler).ClearCache();
        }
        catch (Exception)
        {
        }

        return true;
      }
      else if (dropInfo.TargetItem is TOCItemViewModel)
      {
        // Layout data over a map target is also handed to the map handler, which decides whether
        // to accept it.
        TOCMapViewModel mapVM = GetTOCMapViewModel(dropInfo.TargetItem as TOCItemViewModel);
        try
        {
          (mapVM.TOCDropHandler as TOCMapDropHandler).SetCache(_cachedTargetItem, _cachedInsertIndex);
          mapVM.TOCDropHandler.OnDragOver(dropInfo);
          (mapVM.TOCDropHandler as TOCMapDropHandler).ClearCache();
        }
        catch (Exception)
        {
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// Validates moving elements among siblings or into groups. OnDragOver calls this last and
    /// ignores its result, so a refusal is expressed only by leaving Effects unset; returning early
    /// skips every later check.
    /// </summary>
    private bool OnDragOverElement(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo)
    {
      if (LayoutUtil.FindDragItems(dropInfo) is not IEnumerable<TOCElementViewModel> dropItems)
        return false;
      if (dropInfo.TargetItem is not TOCElementViewModel targetItem)
        return false;

      // Set from the first dragged element only; every item is compared against that container
      // rather than its own.
      IElementContainer sourceContainer = null;
      foreach (TOCElementViewModel dropItem in dropItems)
      {
        if (sourceContainer == null)
          sourceContainer = GetElementContainer(dropItem);

        IElementContainer targetContainer = GetElementContainer(targetItem);

        // Position in the TOC parent's child list, which is the same space that
        // dropInfo.InsertIndex counts in.
        int index = dropItem.Parent.Children.IndexOf(dropItem);

        // Dropping an item just above or just below itself in the same container changes nothing
        // and is refused; example: an item at index 2 refuses insert indices 2 and 3.
        if (sourceContainer == targetContainer)
        {
          if (dropInfo.InsertIndex == index || dropInfo.InsertIndex == index + 1)
            return true;
        }

        // A group cannot be dropped onto its own container or into any group nested inside it.
        if (dropItem is TOCGroupElementViewModel groupItemVM)
        {
          if (groupItemVM.Element == targetContainer)
            return true;

          // The nesting test searches the dragged group for an element with the target group's
          // name, passing true as FindElement's second argument.
          if (targetContainer is GroupElement targetGroup
            && dropItem.Element is IElementContainer dropItemEC
            && dropItemEC.FindElement(targetGroup.Name, true) != null)
            return true;
        }
      }

      // An empty group has no rows to insert between, so its whole row is highlighted to show a
      // drop into the group.
      if (targetItem is TOCGroupElementViewModel && ((TOCGroupElementViewModel)targetItem).Children.Count == 0)
      {
        dropInfo.Effects = DragDropEffects.Move;
        dropInfo.DropTargetAdorner = ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Highlight;

        return true;
      }

      // Otherwise an insertion line is drawn between rows and the drop is offered as a move.
      dropInfo.DropTargetAdorner = ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Insert;
      dropInfo.Effects = DragDropEffects.Move;
      return true;
    }

    /// <summary>
    /// Claims drags of table frame fields; fields may move between two table frames only when both
    /// frames' maps have the same URI, and only the first dragged field's frame is checked.
    /// </summary>
    private bool OnDragOverTableFrameField(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo)
    {
      if (LayoutUtil.FindDragItems(dropInfo) is IEnumerable<TOCTableFrameFieldViewModel> dropItems)
      {
        if (dropInfo.TargetItem is not TOCTableFrameFieldViewModel targetItem)
          return false;

        // The target's parent may be something other than a table frame view model, in which case
        // the cross-frame check is skipped.
        TOCTableFrameViewModel targetTableFrameVM = targetItem.Parent as TOCTableFrameViewModel;

        if (targetTableFrameVM is not null)
        {
          TOCTableFrameViewModel firstTableFrameVM = dropItems.First().Parent as TOCTableFrameViewModel;
          // Two different table frames pass when their map URIs are equal, which through the
          // null-conditional chain includes both being null.
          if (firstTableFrameVM != targetTableFrameVM)
            if (firstTableFrameVM.TableFrame?.Map?.URI != targetTableFrameVM.TableFrame?.Map?.URI)
              return true;
        }

        // Refuses a drop that would leave any dragged field where it already is within the same
        // table frame, using the index and index-plus-one rule.
        if (targetItem is TOCTableFrameFieldViewModel)
        {
          TOCTableFrameViewModel sourceTableFrameVM = targetItem.Parent as TOCTableFrameViewModel;
          foreach (TOCTableFrameFieldViewModel item in dropItems)
          {
            TOCTableFrameViewModel dropTableFrameVM = item.Parent as TOCTableFrameViewModel;
            int index = item.Parent.Children.IndexOf(item);

            if (dropTableFrameVM == sourceTableFrameVM)
            {
              if (dropInfo.InsertIndex == index || dropInfo.InsertIndex == index + 1)
                return true;
            }
          }
        }

        // Any other field position is offered as a move with an insertion line.
        dropInfo.DropTargetAdorner = ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Insert;
        dropInfo.Effects = DragDropEffects.Move;
        return true;
      }

      return false;
    }

    /// <summary>
    /// OIS surfaces follow the table frame rule, comparing the URI of the map behind each profile
    /// frame's map frame; the drop step additionally returns false for any move between profile
    /// frames.
    /// </summary>
    private bool OnDragOverProfileFrameOIS(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo)
    {
      if (LayoutUtil.FindDragItems(dropInfo) is IEnumerable<TOCProfileFrameOISViewModel> dropItems)
      {
        if (dropInfo.TargetItem is not TOCProfileFrameOISViewModel targetItem)
          return false;

        TOCProfileFrameViewModel? targetProfileFrameVM = targetItem.Parent as TOCProfileFrameViewModel;

        if (targetProfileFrameVM is not null)
        {
          TOCProfileFrameViewModel? firstProfileFrameVM = dropItems.First().Parent as TOCProfileFrameViewModel;
          if (firstProfileFrameVM != targetProfileFrameVM &&
            firstProfileFrameVM?.ProfileFrame?.MapFrame?.Map?.URI != targetProfileFrameVM?.ProfileFrame?.MapFrame?.Map?.URI)
            return true;
        }
        if (targetItem is not null)
        {
          TOCProfileFrameViewModel? sourceProfileFrameVM = targetItem.Parent as TOCProfileFrameViewModel;
          foreach (TOCProfileFrameOISViewModel item in dropItems)
          {
            TOCProfileFrameViewModel? dropProfileFrameVM = item.Parent as TOCProfileFrameViewModel;
            int index = item.Parent.Children.IndexOf(item);

            if (dropProfileFrameVM == sourceProfileFrameVM)
            {
              if (dropInfo.InsertIndex == index || dropInfo.InsertIndex == index + 1)
                return true;
            }
          }
        }

        dropInfo.DropTargetAdorner = ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Insert;
        dropInfo.Effects = DragDropEffects.Move;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Same checks as for OIS surfaces, applied to profile frame obstacles.
    /// </summary>
    private bool OnDragOverProfileFrameObstacle(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo)
    {
      if (LayoutUtil.FindDragItems(dropInfo) is IEnumerable<TOCProfileFrameObstacleViewModel> dropItems)
      {
        if (dropInfo.TargetItem is not TOCProfileFrameObstacleViewModel targetItem)
          return false;

        TOCProfileFrameViewModel? targetProfileFrameVM = targetItem.Parent as TOCProfileFrameViewModel;

        if (targetProfileFrameVM is not null)
        {
          TOCProfileFrameViewModel? firstProfileFrameVM = dropItems.First().Parent as TOCProfileFrameViewModel;
          if (firstProfileFrameVM != targetProfileFrameVM &&
            firstProfileFrameVM?.ProfileFrame?.MapFrame?.Map?.URI != targetProfileFrameVM?.ProfileFrame?.MapFrame?.Map?.URI)
            return true;
        }
        if (targetItem is not null)
        {
          TOCProfileFrameViewModel? sourceProfileFrameVM = targetItem.Parent as TOCProfileFrameViewModel;
          foreach (TOCProfileFrameObstacleViewModel item in dropItems)
          {
            TOCProfileFrameViewModel? dropProfileFrameVM = item.Parent as TOCProfileFrameViewModel;
            int index = item.Parent.Children.IndexOf(item);

            if (dropProfileFrameVM == sourceProfileFrameVM)
            {
              if (dropInfo.InsertIndex == index || dropInfo.InsertIndex == index + 1)
                return true;
            }
          }
        }

        dropInfo.DropTargetAdorner = ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Insert;
        dropInfo.Effects = DragDropEffects.Move;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Handles two kinds of drag onto legends: reordering or moving legend items, and adding layers
    /// dragged from a map TOC. The first check returns true for any target that is not a
    /// TreeViewItemViewModel, which ends OnDragOver's chain for such targets before the extent
    /// indicator, grid, profile and element helpers run.
    /// </summary>
    private bool OnDragOverLegendItem(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo)
    {
      if (dropInfo?.TargetItem is not TreeViewItemViewModel targetItem)
        return true;

      if(LayoutUtil.FindDragItems(dropInfo) is IEnumerable<TOCLegendItemViewModel> dropItems)
      {
        // Highlight is used when the target is a legend or category row rather than an item row,
        // meaning the items go into it instead of between rows.
        bool needHighlight = false;
        TOCLegendItemViewModel targetLegendItemVM = dropInfo.TargetItem as TOCLegendItemViewModel;
        if (targetLegendItemVM is null)
          needHighlight = true;
        // The target legend is the target itself or its nearest legend ancestor, and is null when
        // the target is outside any legend.
        TOCLegendViewModel targetLegendVM = targetItem is TOCLegendViewModel legendvm ? legendvm : targetItem?.FindParent<TOCLegendViewModel>();
        TOCLegendViewModel sourceLegendVM = dropItems.First()?.FindParent<TOCLegendViewModel>();

        foreach (TOCLegendItemViewModel item in dropItems)
        {
          // Legend.CanDropItem decides for each item, and a single refused item refuses the whole
          // drag; a null target legend is passed through as it is.
          if (!ArcGIS.Desktop.Layouts.Legend.CanDropItem(targetLegendVM?.Legend, item))
            return true;
        }

        // Within one legend whose CIM definition has AutoReorder set, manual reordering is
        // refused.
        if (sourceLegendVM == targetLegendVM)
        {
          if (sourceLegendVM?.Legend?.CIMElement is CIMLegend legend && legend.AutoReorder)
            return true;
        }

        //See if the item is coming from the same place or not...
        if (targetLegendItemVM is not null)
        {
          TOCLegendViewModel dropLegendVM = targetLegendItemVM.FindParent<TOCLegendViewModel>();

          foreach (TOCLegendItemViewModel item in dropItems)
          {
            TOCLegendViewModel thisDropLegendVM = item?.FindParent<TOCLegendViewModel>();
            // This is the item's position in the CIM legend's Items array, found by name and
            // layer, and it is compared with the TOC insert index.
            int index = IndexOf(thisDropLegendVM, item);

            // The no-op rule applies only to dragged items that share the target row's parent.
            if (targetLegendItemVM?.Parent == item?.Parent)
            {
              if (dropInfo.InsertIndex == index || dropInfo.InsertIndex == index + 1)
                return true;
            }
          }
        }

        dropInfo.DropTargetAdorner = needHighlight ? ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Highlight : ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Insert;
        dropInfo.Effects = DragDropEffects.Move;
        return true;
      }
      else if (LayoutUtil.FindDragItems(dropInfo) is IEnumerable<TreeViewItemViewModel> dropTVItems &&
         dropTVItems.Any() && dropTVItems.First() is TOCLayerViewModel)
      {
        // Layer branch, entered only when the first dragged item is a TOCLayerViewModel.
        bool needHighlight = false;

        TOCLegendViewModel targetLegendVM = targetItem is TOCLegendViewModel legendvm ? legendvm : targetItem?.FindParent<TOCLegendViewModel>();
        // Layers over a row outside any legend are claimed and refused.
        if (targetLegendVM == null)
          return true;
        if (targetLegendVM != null && targetLegendVM.Legend != null)
        {
          foreach (TreeViewItemViewModel item in dropTVItems)
          {
            // Each layer must be accepted by Legend.CanDropLayer with true as its third argument;
            // the check is skipped when the legend view model has no Legend.
            if (!ArcGIS.Desktop.Layouts.Legend.CanDropLayer(targetLegendVM.Legend, (item as TOCLayerViewModel).Layer, true))
              return true;
          }
        }

        // Unlike the item branch, a layer over a legend item row gets a highlight, and over the
        // legend or a category row it gets an insertion line.
        if (dropInfo.TargetItem is TOCLegendItemViewModel)
          needHighlight = true;
        dropInfo.DropTargetAdorner = needHighlight ? ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Highlight : ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Insert;
        dropInfo.Effects = DragDropEffects.Move;
        return true;
      }

      // Reached only when the data is neither legend items nor layers, so OnDragOver goes on to
      // the next helper.
      return false;
    }

    /// <summary>
    /// Extent indicators may be reordered within a map frame; a drop under another map frame view
    /// model is refused unless both map frames have the same name.
    /// </summary>
    private bool OnDragOverExtentIndicator(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo)
    {
      if (LayoutUtil.FindDragItems(dropInfo) is not IEnumerable<TOCExtentIndicatorViewModel> dropItems)
        return false;
      if (dropInfo.TargetItem is not TOCExtentIndicatorViewModel targetItem)
        return false;

      //Product logic: cannot move extent indicators between map frames
      TOCMapFrameViewModel? targetMapFrameVM = targetItem.Parent as TOCMapFrameViewModel;
      // Skipped when the target's parent is not a map frame view model, for example when it is a
      // category node.
      if (targetMapFrameVM is not null)
      {
        TOCMapFrameViewModel? firstMapFrameVM = dropItems.First().Parent as TOCMapFrameViewModel;
        // Only the first dragged indicator's frame is compared with the target's.
        if (firstMapFrameVM != targetMapFrameVM && firstMapFrameVM.MapFrame.Name != targetMapFrameVM.MapFrame.Name)
          return true;
      }

      if (targetItem is not null)
      {
        TOCMapFrameViewModel? sourceMapFrameVM = targetItem.Parent as TOCMapFrameViewModel;
        foreach (TOCExtentIndicatorViewModel item in dropItems)
        {
          TOCMapFrameViewModel? dropMapFrameVM = item.Parent as TOCMapFrameViewModel;
          int index = item.Parent.Children.IndexOf(item);

          // The same index and index-plus-one rule refuses drops that would leave an indicator in
          // place.
          if (dropMapFrameVM == sourceMapFrameVM)
          {
            if (dropInfo.InsertIndex == index || dropInfo.InsertIndex == index + 1)
              return true;
          }
        }
      }

      dropInfo.DropTargetAdorner = ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Insert;
      dropInfo.Effects = DragDropEffects.Move;
      return true;
    }

    /// <summary>
    /// Same rules as for extent indicators, applied to map grids, including the frame name
    /// comparison.
    /// </summary>
    private bool OnDragOverMapGrid(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo)
    {
      if (LayoutUtil.FindDragItems(dropInfo) is not IEnumerable<TOCMapGridViewModel> dropItems)
        return false;
      if (dropInfo.TargetItem is not TOCMapGridViewModel targetItem)
        return false;

      //Product logic: cannot move map grids between map frames
      TOCMapFrameViewModel targetMapFrameVM = targetItem.Parent as TOCMapFrameViewModel;
      if (targetMapFrameVM is not null)
      {
        TOCMapFrameViewModel firstMapFrameVM = dropItems.First().Parent as TOCMapFrameViewModel;
        if (firstMapFrameVM != targetMapFrameVM && firstMapFrameVM.MapFrame.Name != targetMapFrameVM.MapFrame.Name)
          return true;
      }

      if (targetItem is not null)
      {
        TOCMapFrameViewModel sourceMapFrameVM = targetItem.Parent as TOCMapFrameViewModel;
        foreach (TOCMapGridViewModel item in dropItems)
        {
          TOCMapFrameViewModel dropMapFrameVM = item.Parent as TOCMapFrameViewModel;
          int index = item.Parent.Children.IndexOf(item);

          if (dropMapFrameVM == sourceMapFrameVM)
          {
            if (dropInfo.InsertIndex == index || dropInfo.InsertIndex == index + 1)
              return true;
          }
        }
      }

      dropInfo.DropTargetAdorner = ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Insert;
      dropInfo.Effects = DragDropEffects.Move;
      return true;
    }

    /// <summary>
    /// Runs the drag-over helpers in a fixed order after refreshing the cached drop position.
    /// </summary>
    public override void OnDragOver(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo)
    {
      // Ensure code is running on GUI thread.
      // Only execute if we are in the GUI thread...
      LayoutUtil.EnsureGUIThread(true);

      // No drop is offered while the tree is searched or filtered.
      if (_layoutVM.IsInSearchMode || _layoutVM.IsFilterSet)
        return;

      // The cache is rebuilt on every drag-over, so OnDrop only sees a position computed from the
      // latest pointer location.
      this.ClearCache();

      // A visual target with no item under it means the pointer is over the control but not over
      // an item row; when the adjustment succeeds, the adjusted target and index it leaves in
      // dropInfo are kept for OnDrop.
      if (dropInfo.VisualTarget is not null && dropInfo.VisualTargetItem is null)
      {
        if (TOCUtils.AdjustDropInfoForBottommostDrops(dropInfo, _layoutVM))
        {
          _cachedTargetItem = dropInfo.TargetItem;
          _cachedInsertIndex = dropInfo.InsertIndex;
        }
      }


      // Order matters here: the first true result ends the chain, and OnDragOverElement runs last
      // with its result ignored.
      if (OnDragOverMap(dropInfo))
        return;

      if (OnDragOverTableFrameField(dropInfo))
        return;

      if (OnDragOverLegendItem(dropInfo))
        return;

      if (OnDragOverExtentIndicator(dropInfo))
        return;

      if (OnDragOverMapGrid(dropInfo))
        return;

      if (OnDragOverProfileFrameOIS(dropInfo))
        return;

      if (OnDragOverProfileFrameObstacle(dropInfo))
        return;

      OnDragOverElement(dropInfo);
    }

    #region OnDrop

    /// <summary>
    /// Any TOCItemViewModel target hands the whole drop to the owning map TOC's handler and ends
    /// OnDrop's chain; the cached position is lent to that handler only when OnDrop took it from
    /// the cache. Both results are already completed tasks.
    /// </summary>
    private System.Threading.Tasks.Task<bool> OnDropMapAsync(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo, object targetItem, int insertIndex, bool cacheItemsInMapHandler)
    {
      if (targetItem is TOCItemViewModel targetTOCItem)
      {
        TOCMapViewModel mapVM = GetTOCMapViewModel(targetTOCItem);

        if (cacheItemsInMapHandler)
          (mapVM.TOCDropHandler as TOCMapDropHandler).SetCache(targetItem, insertIndex);

        mapVM.TOCDropHandler.OnDrop(dropInfo);

        if (cacheItemsInMapHandler)
          (mapVM.TOCDropHandler as TOCMapDropHandler).ClearCache();

        return System.Threading.Tasks.Task.FromResult<bool>(true);
      }

      return System.Threading.Tasks.Task.FromResult<bool>(false);
    }

    /// <summary>
    /// Moves or copies dragged elements to the position given by the TOC insert index, turned into
    /// a z-order within the target's container. Returns false, so OnDrop tries the next kind, when
    /// no element is dragged, the target is not an element, the target is itself being dragged, or
    /// the target has no container.
    /// </summary>
    protected virtual async System.Threading.Tasks.Task<bool> OnDropElementAsync(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo, object targetItem, int insertIndex)
    {
      List<TOCElementViewModel> items = new List<TOCElementViewModel>();
      foreach (var item in dropInfo.Items)
      {
        if (item.Data is TOCElementViewModel)
          items.Add(item.Data as TOCElementViewModel);
      }

      TOCElementViewModel targetElement = targetItem as TOCElementViewModel;
      if (items.Count == 0 || targetElement == null || items.Contains(targetElement))
        return false;

      // The source container is the first dragged element's Element.Parent.
      Element sourceElement = items.FirstOrDefault()?.Element;
      IElementContainer sourceContainer = sourceElement?.Parent;

      IElementContainer targetContainer = GetElementContainer(targetElement);
      if (targetContainer == null)
        return false;

      // The z-order is counted back from the container's element count; example: with 5 elements
      // in the container, insert index 1 gives z-order 4.
      int newZOrder = targetContainer.GetElements().Count() - insertIndex;
      // When moving within one container from a lower z-order, the dragged elements are removed
      // before they are reinserted, so the target shifts down by their count; example: z-order 4
      // with two dragged elements becomes 2. Only the first dragged element's index is compared.
      if (sourceContainer == targetContainer
        && ElementUtil.IndexOf(sourceContainer, sourceElement) < newZOrder)
      {
        //Drop items will be removed first
        newZOrder -= items.Count();
      }

      // The operations take the elements by name.
      List<string> elementNames = new List<string>();
      string groupElementName = string.Empty;
      foreach (TOCElementViewModel item in items)
      {
        if (sourceContainer == null)
          sourceContainer = GetElementContainer(item);

        elementNames.Add(item.Element.Name);
      }

      // An empty name targets the layout itself, while a group container supplies its own element
      // name.
      groupElementName = targetContainer is GroupElement ? (targetContainer as Element).Name : string.Empty;

      //Check if the drop target is an empty group.
      if (targetItem is TOCGroupElementViewModel groupItemVM && (groupItemVM.Children is null || groupItemVM.Children.Any() == false))
      {
        // Dropping onto an empty group puts the elements into that group at z-order 0, replacing
        // the container computed from the target's parent.
        groupElementName = groupItemVM.Name;
        newZOrder = 0;
      }

      // The layout comes from the view model at the root of the target's tree.
      Layout layout = (targetElement.Root as TOCLayoutViewModelBase).Layout;

      // The Ctrl key state is read when the drop happens, not when the drag started.
      if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) // copy elements
      {
        // Definitions are read on the QueuedTask thread; if none come back, nothing is inserted,
        // yet the drop still counts as handled.
        CIMElement[] cimElements = await QueuedTask.Run(() => Element.GetDefinitions(layout, elementNames.ToArray()));

        if (cimElements != null && cimElements.Any())
        {
          // InsertElementsOperation receives the copied definitions, the target group name, the
          // copy label and the z-order, with true as its last argument.
          InsertElementsOperation op = new InsertElementsOperation(layout, cimElements, groupElementName, Properties.Resources.CopyElements, newZOrder, true);
          await layout.OperationManager.DoAsync(op);
        }
      }
      else
      {
        // Without Ctrl, the named elements are moved to the group and z-order by one operation.
        SetElementZOrderOperation op = new SetElementZOrderOperation(layout, elementNames.ToArray(), groupElementName, newZOrder);
        await layout.OperationManager.DoAsync(op);
      }

      return true;
    }

    /// <summary>
    /// Finds an extent indicator's position in the map frame's CIM array with ElementPart.IsEqual
    /// and returns -1 when it is absent; the drop methods pass the result straight to RemoveAt, so
    /// a miss throws, and OnDrop's catch shows the message.
    /// </summary>
    private static int IndexOf(TOCMapFrameViewModel mapFrameVM, TOCExtentIndicatorViewModel extentIndicatorVM)
    {
      CIMMapFrame cimMapFrame = mapFrameVM.MapFrame.CIMElement as CIMMapFrame;
      for (int i = 0; i < cimMapFrame.ExtentIndicators.Count(); i++)
      {
        if (ElementPart.IsEqual(cimMapFrame.ExtentIndicators[i], extentIndicatorVM.ExtentIndicator))
          return i;
      }

      return -1;
    }

    /// <summary>
    /// Same lookup for map grids in the CIM Grids array.
    /// </summary>
    private static int IndexOf(TOCMapFrameViewModel mapFrameVM, TOCMapGridViewModel mapGridVM)
    {
      CIMMapFrame cimMapFrame = mapFrameVM.MapFrame.CIMElement as CIMMapFrame;
      for (int i = 0; i < cimMapFrame.Grids.Count(); i++)
      {
        if (ElementPart.IsEqual(cimMapFrame.Grids[i], mapGridVM.MapGrid))
          return i;
      }

      return -1;
    }

    /// <summary>
    /// Handles extent indicator and map grid moves together; when both kinds are dragged, only the
    /// extent indicators are moved. The target may be a map frame view model, which uses
    /// insertIndex directly, or an extent indicator, whose parent becomes the target frame.
    /// </summary>
    private async System.Threading.Tasks.Task<bool> OnDropMapFrameItemAsync(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo, object targetItem, int insertIndex)
    {
      List<TOCExtentIndicatorViewModel> extentIndicatorItems = new List<TOCExtentIndicatorViewModel>();
      foreach (var item in dropInfo.Items)
      {
        if (item.Data is TOCExtentIndicatorViewModel)
          extentIndicatorItems.Add(item.Data as TOCExtentIndicatorViewModel);
      }

      List<TOCMapGridViewModel> mapGridItems = new List<TOCMapGridViewModel>();
      foreach (var item in dropInfo.Items)
      {
        if (item.Data is TOCMapGridViewModel)
          mapGridItems.Add(item.Data as TOCMapGridViewModel);
      }

      if (mapGridItems.Count == 0 && extentIndicatorItems.Count == 0)
        return false;

      TOCMapFrameViewModel targetMapFrame = targetItem as TOCMapFrameViewModel;
      TOCExtentIndicatorViewModel targetEI = targetItem as TOCExtentIndicatorViewModel;
      if (targetMapFrame == null && targetEI == null)
        return false;

      int targetIndex = insertIndex;
      if (targetEI != null)
      {
        targetMapFrame = targetEI.Parent as TOCMapFrameViewModel;
      }

      //Move Extent Indicator
      if (extentIndicatorItems.Count > 0)
      {
        TOCMapFrameViewModel sourceMapFrame = extentIndicatorItems[0].Parent as TOCMapFrameViewModel;

        // Working copies of the CIM arrays; when source and target are the same frame, both names
        // refer to one list, and that later decides whether a second update is needed.
        List<CIMExtentIndicator> sourceExtentIndicators = 
          new List<CIMExtentIndicator>((sourceMapFrame.MapFrame.CIMElement as CIMMapFrame).ExtentIndicators);
        List<CIMExtentIndicator> targetExtentIndicators = sourceMapFrame == targetMapFrame ? sourceExtentIndicators : 
          new List<CIMExtentIndicator>((targetMapFrame.MapFrame.CIMElement as CIMMapFrame).ExtentIndicators);

        // Each dragged indicator's slot is replaced with null rather than removed, so later
        // indices found in the unchanged CIM array still line up, and the target index still
        // counts the original rows.
        foreach (TOCExtentIndicatorViewModel item in extentIndicatorItems)
        {
          int index = IndexOf(sourceMapFrame, item);
          sourceExtentIndicators.RemoveAt(index);
          sourceExtentIndicators.Insert(index, null);
        }

        // Inserting in reverse at one index keeps the dragged order. Example: in [A, B, C, D],
        // dragging A and B to index 4 gives [null, null, C, D, A, B], and [C, D, A, B] once the
        // nulls are removed.
        foreach (TOCExtentIndicatorViewModel item in extentIndicatorItems.Reverse<TOCExtentIndicatorViewModel>())
        {
          targetExtentIndicators.Insert(targetIndex, item.ExtentIndicator);
        }

        // Placeholders are removed from the end, so a removal does not shift indices that are
        // still to be checked.
        for (int i = sourceExtentIndicators.Count - 1; i >= 0; i--)
        {
          if (sourceExtentIndicators[i] == null)
            sourceExtentIndicators.RemoveAt(i);
        }

        Layout layout = (targetMapFrame.Root as TOCLayoutViewModelBase).Layout;

        // The live definition is cloned, and the clone is applied through UpdateElementsOperation,
        // which also rebuilds the TOC.
        CIMMapFrame cimMapFrame = await Util.CloneAsync<CIMElement>(sourceMapFrame.MapFrame.CIMElement) as CIMMapFrame;
        cimMapFrame.ExtentIndicators = sourceExtentIndicators.ToArray();
        await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { sourceMapFrame.MapFrame.Name },
          new CIMElement[] { cimMapFrame }, Properties.Resources.OperationReorderExtentIndicators, dragging: false, rebuildTOC: true));

        // A move to another frame needs a second update for the target frame, which is also
        // expanded so the moved items are visible; the two updates are separate operations.
        if (!ReferenceEquals(sourceExtentIndicators, targetExtentIndicators))
        {
          cimMapFrame = await Util.CloneAsync<CIMElement>(targetMapFrame.MapFrame.CIMElement) as CIMMapFrame;
          cimMapFrame.ExtentIndicators = targetExtentIndicators.ToArray();
          cimMapFrame.ExtentIndicatorsExpanded = true;
          await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { targetMapFrame.MapFrame.Name },
            new CIMElement[] { cimMapFrame }, Properties.Resources.OperationMoveExtentIndicators, dragging: false, rebuildTOC: true));
        }
      }
      //Move Map Grid
      else if (mapGridItems.Count > 0)
      {
        TOCMapFrameViewModel sourceMapFrame = mapGridItems[0].Parent as TOCMapFrameViewModel;

        List<CIMMapGrid> sourceGrids =
          new List<CIMMapGrid>((sourceMapFrame.MapFrame.CIMElement as CIMMapFrame).Grids);
        List<CIMMapGrid> targetGrids = sourceMapFrame == targetMapFrame ? sourceGrids :
          new List<CIMMapGrid>((targetMapFrame.MapFrame.CIMElement as CIMMapFrame).Grids);

        foreach (TOCMapGridViewModel item in mapGridItems)
        {
          int index = IndexOf(sourceMapFrame, item);
          sourceGrids.RemoveAt(index);
          sourceGrids.Insert(index, null);
        }

        // The grid index is counted back from the source list's count, placeholders included;
        // example: three grids and insert index 1 give array index 2.
        targetIndex = sourceGrids.Count - targetIndex;
        foreach (TOCMapGridViewModel item in mapGridItems.Reverse<TOCMapGridViewModel>())
        {
          targetGrids.Insert(targetIndex, item.MapGrid);
        }

        for (int i = sourceGrids.Count - 1; i >= 0; i--)
        {
          if (sourceGrids[i] == null)
            sourceGrids.RemoveAt(i);
        }

        Layout layout = (targetMapFrame.Root as TOCLayoutViewModelBase).Layout;

        CIMMapFrame cimMapFrame = await Util.CloneAsync<CIMElement>(sourceMapFrame.MapFrame.CIMElement) as CIMMapFrame;
        cimMapFrame.Grids = sourceGrids.ToArray();
        await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { sourceMapFrame.MapFrame.Name },
          new CIMElement[] { cimMapFrame }, Properties.Resources.OperationReorderMapGrids, dragging: false, rebuildTOC: true));

        if (!ReferenceEquals(sourceGrids, targetGrids))
        {
          cimMapFrame = await Util.CloneAsync<CIMElement>(targetMapFrame.MapFrame.CIMElement) as CIMMapFrame;
          cimMapFrame.Grids = targetGrids.ToArray();
          cimMapFrame.MapGridsExpanded = true;
          await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { targetMapFrame.MapFrame.Name },
            new CIMElement[] { cimMapFrame }, Properties.Resources.OperationMoveMapGrids, dragging: false, rebuildTOC: true));
        }
      }

      return true;
    }
    /// <summary>
    /// Matches a field by Name, so the first field with the same name wins; -1 means no match.
    /// </summary>
    private static int IndexOf(TOCTableFrameViewModel tableFrameVM, TOCTableFrameFieldViewModel legendItemVM)
    {
      CIMTableFrame cimTableFrame = tableFrameVM.TableFrame.CIMElement as CIMTableFrame;
      for (int i = 0; i < cimTableFrame.Fields.Count(); i++)
      {
        if (cimTableFrame.Fields[i].Name == legendItemVM.TableFrameField.Name && cimTableFrame.Fields[i].Name == legendItemVM.TableFrameField.Name)
          return i;
      }

      return -1;
    }

    /// <summary>
    /// Matches an OIS surface by OISDescription, and the first match wins.
    /// </summary>
    private static int IndexOf(TOCProfileFrameViewModel tableFrameVM, TOCProfileFrameOISViewModel legendItemVM)
    {
      CIMProfileFrame cimProfileFrame = tableFrameVM.ProfileFrame.CIMElement as CIMProfileFrame;
      for (int i = 0; i < cimProfileFrame.OISSurfaces.Count(); i++)
      {
        if (cimProfileFrame.OISSurfaces[i].OISDescription == legendItemVM.ProfileFrameOIS.OISDescription &&
          cimProfileFrame.OISSurfaces[i].OISDescription == legendItemVM.ProfileFrameOIS.OISDescription)
          return i;
      }

      return -1;
    }
    
    /// <summary>
    /// Matches an obstacle by ObstacleLayerName, and the first match wins.
    /// </summary>
    private static int IndexOf(TOCProfileFrameViewModel tableFrameVM, TOCProfileFrameObstacleViewModel legendItemVM)
    {
      CIMProfileFrame cimProfileFrame = tableFrameVM.ProfileFrame.CIMElement as CIMProfileFrame;
      for (int i = 0; i < cimProfileFrame.Obstacles.Count(); i++)
      {
        if (cimProfileFrame.Obstacles[i].ObstacleLayerName == legendItemVM.ProfileFrameObstacle.ObstacleLayerName &&
          cimProfileFrame.Obstacles[i].ObstacleLayerName == legendItemVM.ProfileFrameObstacle.ObstacleLayerName)
          return i;
      }

      return -1;
    }

    /// <summary>
    /// Matches by item name and by Layer compared with ==; a null legend or Items array makes the
    /// loop condition false, so -1 is returned.
    /// </summary>
    private static int IndexOf(TOCLegendViewModel legendVM, TOCLegendItemViewModel legendItemVM)
    {
      CIMLegend legend = legendVM?.Legend?.CIMElement as CIMLegend;
      for (int i = 0; i < legend?.Items?.Count(); i++)
      {
        if (legend.Items[i].Name == legendItemVM.LegendItem.Name && legend.Items[i].Layer == legendItemVM.LegendItem.Layer)
          return i;
      }

      return -1;
    }

    /// <summary>
    /// Moves dragged extent indicators within or between map frames. The target frame is the target
    /// itself or the target indicator's frame, and either frame sits one level higher when the
    /// row's parent is a category node. Returns false when the data or target does not fit, so
    /// OnDrop can try the next kind.
    /// </summary>
    private async System.Threading.Tasks.Task<bool> OnDropExtentIndicatorAsync(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo, object targetItem, int insertIndex)
    {
      List<TOCExtentIndicatorViewModel> items = new List<TOCExtentIndicatorViewModel>();
      foreach (var item in dropInfo.Items)
      {
        if (item.Data is TOCExtentIndicatorViewModel)
          items.Add(item.Data as TOCExtentIndicatorViewModel);
      }

      if (items.Count == 0)
        return false;

      TOCMapFrameViewModel targetMapFrame = targetItem as TOCMapFrameViewModel;
      TOCExtentIndicatorViewModel targetEI = targetItem as TOCExtentIndicatorViewModel;
      if (targetMapFrame == null && targetEI == null)
        return false;

      // The insert index is used unchanged as the position in the CIM ExtentIndicators array.
      int targetIndex = insertIndex;
      if (targetEI != null)
      {
        targetMapFrame = targetEI.Parent is TOCCategoryViewModel ? targetEI.Parent.Parent as TOCMapFrameViewModel : targetEI.Parent as TOCMapFrameViewModel;
      }

      // The source frame is taken from the first dragged indicator only.
      TOCMapFrameViewModel sourceMapFrame = items[0].Parent is TOCCategoryViewModel ? items[0].Parent.Parent as TOCMapFrameViewModel : items[0].Parent as TOCMapFrameViewModel;

      List<CIMExtentIndicator> sourceItems = new List<CIMExtentIndicator>((sourceMapFrame.MapFrame.CIMElement as CIMMapFrame).ExtentIndicators);
      List<CIMExtentIndicator> targetItems = sourceMapFrame == targetMapFrame ? sourceItems : new List<CIMExtentIndicator>((targetMapFrame.MapFrame.CIMElement as CIMMapFrame).ExtentIndicators);

      // Same placeholder scheme as above; example: moving C in [A, B, C] to index 0 gives [C, A,
      // B, null] before cleanup and [C, A, B] after.
      foreach (TOCExtentIndicatorViewModel item in items)
      {
        int index = IndexOf(sourceMapFrame, item);
        sourceItems.RemoveAt(index);
        sourceItems.Insert(index, null);
      }

      foreach (var item in items.Reverse<TOCExtentIndicatorViewModel>())
      {
        targetItems.Insert(targetIndex, item.ExtentIndicator);
      }

      for (int i = sourceItems.Count - 1; i >= 0; i--)
      {
        if (sourceItems[i] == null)
          sourceItems.RemoveAt(i);
      }

      // The layout is read from the root of the target frame's tree and receives both updates.
      Layout layout = (targetMapFrame.Root as TOCLayoutViewModelBase).Layout;

      CIMMapFrame cimMapFrame = await Util.CloneAsync<CIMElement>(sourceMapFrame.MapFrame.CIMElement) as CIMMapFrame;
      cimMapFrame.ExtentIndicators = sourceItems.ToArray();
      await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { sourceMapFrame.MapFrame.Name },
        new CIMElement[] { cimMapFrame }, Properties.Resources.OperationReorderExtentIndicators, dragging: false, rebuildTOC: true));

      // The target frame gets its own update only when it differs from the source, and is expanded
      // to show the moved indicators.
      if (!ReferenceEquals(sourceItems, targetItems))
      {
        cimMapFrame = await Util.CloneAsync<CIMElement>(targetMapFrame.MapFrame.CIMElement) as CIMMapFrame;
        cimMapFrame.ExtentIndicators = targetItems.ToArray();
        cimMapFrame.ExtentIndicatorsExpanded = true;
        await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { targetMapFrame.MapFrame.Name },
          new CIMElement[] { cimMapFrame }, Properties.Resources.OperationMoveExtentIndicators, dragging: false, rebuildTOC: true));
      }

      return true;
    }

    /// <summary>
    /// Moves dragged map grids within or between map frames, resolving the source and target frames
    /// the same way as for extent indicators.
    /// </summary>
    private async System.Threading.Tasks.Task<bool> OnDropMapGridAsync(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo, object targetItem, int insertIndex)
    {
      List<TOCMapGridViewModel> items = new List<TOCMapGridViewModel>();
      foreach (var item in dropInfo.Items)
      {
        if (item.Data is TOCMapGridViewModel)
          items.Add(item.Data as TOCMapGridViewModel);
      }

      if (items.Count == 0)
        return false;

      TOCMapFrameViewModel targetMapFrame = targetItem as TOCMapFrameViewModel;
      TOCMapGridViewModel targetEI = targetItem as TOCMapGridViewModel;
      if (targetMapFrame == null && targetEI == null)
        return false;

      int targetIndex = insertIndex;
      if (targetEI != null)
      {
        targetMapFrame = targetEI.Parent is TOCCategoryViewModel ? targetEI.Parent.Parent as TOCMapFrameViewModel : targetEI.Parent as TOCMapFrameViewModel;
      }

      TOCMapFrameViewModel sourceMapFrame = items[0].Parent is TOCCategoryViewModel ? 
                items[0].Parent.Parent as TOCMapFrameViewModel : items[0].Parent as TOCMapFrameViewModel;

      List<CIMMapGrid> sourceItems = new List<CIMMapGrid>((sourceMapFrame.MapFrame.CIMElement as CIMMapFrame).Grids);
      List<CIMMapGrid> targetItems = sourceMapFrame == targetMapFrame ? sourceItems : 
                                      new List<CIMMapGrid>((targetMapFrame.MapFrame.CIMElement as CIMMapFrame).Grids);

      // Computed before the placeholders go in, but placeholders keep the count, so the value is
      // unchanged after them; example: four grids and insert index 0 give index 4, the end of the
      // array.
      targetIndex = sourceItems.Count - targetIndex;
      foreach (TOCMapGridViewModel item in items)
      {
        int index = IndexOf(sourceMapFrame, item);
        sourceItems.RemoveAt(index);
        sourceItems.Insert(index, null);
      }

      foreach (var item in items.Reverse<TOCMapGridViewModel>())
      {
        targetItems.Insert(targetIndex, item.MapGrid);
      }

      for (int i = sourceItems.Count - 1; i >= 0; i--)
      {
        if (sourceItems[i] == null)
          sourceItems.RemoveAt(i);
      }

      Layout layout = (targetMapFrame.Root as TOCLayoutViewModelBase).Layout;

      CIMMapFrame cimMapFrame = await Util.CloneAsync<CIMElement>(sourceMapFrame.MapFrame.CIMElement) as CIMMapFrame;
      cimMapFrame.Grids = sourceItems.ToArray();
      await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { sourceMapFrame.MapFrame.Name },
        new CIMElement[] { cimMapFrame }, Properties.Resources.OperationReorderMapGrids, dragging: false, rebuildTOC: true));

      if (!ReferenceEquals(sourceItems, targetItems))
      {
        cimMapFrame = await Util.CloneAsync<CIMElement>(targetMapFrame.MapFrame.CIMElement) as CIMMapFrame;
        cimMapFrame.Grids = targetItems.ToArray();
        cimMapFrame.MapGridsExpanded = true;
        await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { targetMapFrame.MapFrame.Name },
          new CIMElement[] { cimMapFrame }, Properties.Resources.OperationMoveMapGrids, dragging: false, rebuildTOC: true));
      }

      return true;
    }
    /// <summary>
    /// Moves dragged table frame fields. A TableFrame or TOCTableFrameViewModel target inserts at
    /// position 0, a field row target uses insertIndex, and the target frame's row is expanded.
    /// Once a layout and a target frame are found, the method returns true even when no field is
    /// dragged, so later helpers in OnDrop do not run.
    /// </summary>
    internal static async System.Threading.Tasks.Task<bool> OnDropTableFrameFieldAsync(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo, object targetItem, int insertIndex)
    {
      int targetIndex = 0;
      TableFrame targetTableFrame = targetItem as TableFrame;
      if (targetTableFrame == null)
      {
        TOCTableFrameViewModel targetTableFrameVM = targetItem as TOCTableFrameViewModel;
        if (targetTableFrameVM == null)
        {
          TOCTableFrameFieldViewModel targetTableFrameFieldVM = targetItem as TOCTableFrameFieldViewModel;
          if (targetTableFrameFieldVM != null)
          {
            targetTableFrameVM = targetTableFrameFieldVM.Parent as TOCTableFrameViewModel;
          }
          targetIndex = insertIndex;
        }

        if (targetTableFrameVM != null)
        {
          targetTableFrame = targetTableFrameVM.TableFrame;
          targetTableFrameVM.IsExpanded = true;
        }
      }

      // Uses the active layout view's layout, not the one held by this handler's view model.
      Layout layout = LayoutsModule.ActiveLayoutView.Layout;
      if (layout == null || targetTableFrame == null)
        return false;

      List<TOCTableFrameFieldViewModel> items = new List<TOCTableFrameFieldViewModel>();
      foreach (var item in dropInfo.Items)
      {
        if (item.Data is TOCTableFrameFieldViewModel)
          items.Add(item.Data as TOCTableFrameFieldViewModel);
      }

      if (items.Count > 0)
      {
        TOCTableFrameViewModel sourceTableFrame = items[0].Parent as TOCTableFrameViewModel;

        List<CIMTableFrameField> sourceItems = new List<CIMTableFrameField>((sourceTableFrame.TableFrame.CIMElement as CIMTableFrame).Fields);
        // Source and target are compared by their TableFrame objects; a match makes both lists the
        // same instance.
        List<CIMTableFrameField> targetItems = sourceTableFrame.TableFrame == targetTableFrame ? sourceItems : new List<CIMTableFrameField>((targetTableFrame.CIMElement as CIMTableFrame).Fields);

        foreach (TOCTableFrameFieldViewModel item in items)
        {
          int index = IndexOf(sourceTableFrame, item);
          sourceItems.RemoveAt(index);
          sourceItems.Insert(index, null);
        }
        foreach (var item in items.Reverse<TOCTableFrameFieldViewModel>())
        {
          targetItems.Insert(targetIndex, item.TableFrameField);
        }
        for (int i = sourceItems.Count - 1; i >= 0; i--)
        {
          if (sourceItems[i] == null)
            sourceItems.RemoveAt(i);
        }

        // The source frame is updated first; for a same-frame reorder this is the only update.
        CIMTableFrame cimTableFrame = await Util.CloneAsync<CIMElement>(sourceTableFrame.TableFrame.CIMElement) as CIMTableFrame;
        cimTableFrame.Fields = sourceItems.ToArray();
        await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { sourceTableFrame.TableFrame.Name },
          new CIMElement[] { cimTableFrame }, Properties.Resources.OperationReorderTableFrameFields, dragging: false, rebuildTOC: true));

        if (!ReferenceEquals(sourceItems, targetItems))
        {
          cimTableFrame = await Util.CloneAsync<CIMElement>(targetTableFrame.CIMElement) as CIMTableFrame;
          cimTableFrame.Fields = targetItems.ToArray();
          // Expanded is set on the target so its fields are shown after the TOC rebuild.
          cimTableFrame.Expanded = true;
          await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { targetTableFrame.Name },
            new CIMElement[] { cimTableFrame }, Properties.Resources.OperationMoveTableFrameFields, dragging: false, rebuildTOC: true));
        }

        return true;
      }

      return true;
    }
    /// <summary>
    /// Reorders OIS surfaces within one profile frame, resolving the target the same way as for
    /// table frame fields; a drag from a different profile frame returns false, which passes the
    /// drop on to the obstacle helper.
    /// </summary>
    internal static async System.Threading.Tasks.Task<bool> OnDropProfileFrameOISAsync(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo, object targetItem, int insertIndex)
    {
      int targetIndex = 0;
      ProfileFrame targetProfileFrame = targetItem as ProfileFrame;
      if (targetProfileFrame == null)
      {
        TOCProfileFrameViewModel targetProfileFrameVM = targetItem as TOCProfileFrameViewModel;
        if (targetProfileFrameVM == null)
        {
          TOCProfileFrameOISViewModel targetProfileFrameOISVM = targetItem as TOCProfileFrameOISViewModel;
          if (targetProfileFrameOISVM != null)
          {
            targetProfileFrameVM = targetProfileFrameOISVM.Parent as TOCProfileFrameViewModel;
          }
          targetIndex = insertIndex;
        }

        if (targetProfileFrameVM != null)
        {
          targetProfileFrame = targetProfileFrameVM.ProfileFrame;
          targetProfileFrameVM.IsExpanded = true;
        }
      }

      Layout layout = LayoutsModule.ActiveLayoutView.Layout;
      if (layout == null || targetProfileFrame == null)
        return false;

      List<TOCProfileFrameOISViewModel> items = new List<TOCProfileFrameOISViewModel>();
      foreach (var item in dropInfo.Items)
      {
        if (item.Data is TOCProfileFrameOISViewModel)
          items.Add(item.Data as TOCProfileFrameOISViewModel);
      }

      if (items.Count > 0)
      {
        TOCProfileFrameViewModel sourceProfileFrame = items[0].Parent as TOCProfileFrameViewModel;

        List<CIMProfileOIS> sourceItems = new List<CIMProfileOIS>((sourceProfileFrame.ProfileFrame.CIMElement as CIMProfileFrame).OISSurfaces);
        // Checked after the source list is built; past this point targetItems always refers to the
        // same list as sourceItems.
        if (sourceProfileFrame.ProfileFrame != targetProfileFrame)
          return false;
        List<CIMProfileOIS> targetItems = sourceItems;

        foreach (TOCProfileFrameOISViewModel item in items)
        {
          int index = IndexOf(sourceProfileFrame, item);
          sourceItems.RemoveAt(index);
          sourceItems.Insert(index, null);
        }
        foreach (var item in items.Reverse<TOCProfileFrameOISViewModel>())
        {
          targetItems.Insert(targetIndex, item.ProfileFrameOIS);
        }
        for (int i = sourceItems.Count - 1; i >= 0; i--)
        {
          if (sourceItems[i] == null)
            sourceItems.RemoveAt(i);
        }

        CIMProfileFrame cimProfileFrame = await Util.CloneAsync<CIMElement>(sourceProfileFrame.ProfileFrame.CIMElement) as CIMProfileFrame;
        cimProfileFrame.OISSurfaces = sourceItems.ToArray();
        await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { sourceProfileFrame.ProfileFrame.Name },
          new CIMElement[] { cimProfileFrame }, Properties.Resources.OperationReorderProfileFrameOIS, dragging: false, rebuildTOC: true));

        if (!ReferenceEquals(sourceItems, targetItems))
        {
          cimProfileFrame = await Util.CloneAsync<CIMElement>(targetProfileFrame.CIMElement) as CIMProfileFrame;
          cimProfileFrame.OISSurfaces = targetItems.ToArray();
          await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { targetProfileFrame.Name },
            new CIMElement[] { cimProfileFrame }, Properties.Resources.OperationMoveProfileFrameOIS, dragging: false, rebuildTOC: true));
        }
        return true;
      }

      return true;
    }
    /// <summary>
    /// Reorders obstacles within one profile frame. Only an obstacle row target yields a nonzero
    /// index, while a frame target inserts at 0.
    /// </summary>
    internal static async System.Threading.Tasks.Task<bool> OnDropProfileFrameObstacleAsync(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo, object targetItem, int insertIndex)
    {
      int targetIndex = 0;
      ProfileFrame targetProfileFrame = targetItem as ProfileFrame;
      if (targetProfileFrame == null)
      {
        TOCProfileFrameViewModel targetProfileFrameVM = targetItem as TOCProfileFrameViewModel;
        if (targetProfileFrameVM == null)
        {
          TOCProfileFrameObstacleViewModel targetProfileFrameOISVM = targetItem as TOCProfileFrameObstacleViewModel;
          if (targetProfileFrameOISVM != null)
          {
            targetProfileFrameVM = targetProfileFrameOISVM.Parent as TOCProfileFrameViewModel;
            if (targetProfileFrameVM != null)
            {
              // The insert index is reduced by the number of OIS surfaces to give a position in
              // the Obstacles array; example: two surfaces and insert index 3 give obstacle index
              // 1.
              targetIndex = insertIndex - ((targetProfileFrameVM.ProfileFrame.CIMElement as CIMProfileFrame).OISSurfaces.Count());
            }
          }
        }

        if (targetProfileFrameVM != null)
        {
          targetProfileFrame = targetProfileFrameVM.ProfileFrame;
          targetProfileFrameVM.IsExpanded = true;
        }
      }

      Layout layout = LayoutsModule.ActiveLayoutView.Layout;
      if (layout == null || targetProfileFrame == null)
        return false;

      List<TOCProfileFrameObstacleViewModel> items = new List<TOCProfileFrameObstacleViewModel>();
      foreach (var item in dropInfo.Items)
      {
        if (item.Data is TOCProfileFrameObstacleViewModel)
          items.Add(item.Data as TOCProfileFrameObstacleViewModel);
      }

      if (items.Count > 0)
      {
        TOCProfileFrameViewModel sourceProfileFrame = items[0].Parent as TOCProfileFrameViewModel;

        List<CIMProfileObstacle> sourceItems = new List<CIMProfileObstacle>((sourceProfileFrame.ProfileFrame.CIMElement as CIMProfileFrame).Obstacles);
        // As the last helper in OnDrop, a false here leaves a cross-frame obstacle drop unhandled
        // and silent.
        if (sourceProfileFrame.ProfileFrame != targetProfileFrame)
          return false;
        List<CIMProfileObstacle> targetItems = sourceItems;

        foreach (TOCProfileFrameObstacleViewModel item in items)
        {
          int index = IndexOf(sourceProfileFrame, item);
          sourceItems.RemoveAt(index);
          sourceItems.Insert(index, null);
        }
        foreach (var item in items.Reverse<TOCProfileFrameObstacleViewModel>())
        {
          targetItems.Insert(targetIndex, item.ProfileFrameObstacle);
        }
        for (int i = sourceItems.Count - 1; i >= 0; i--)
        {
          if (sourceItems[i] == null)
            sourceItems.RemoveAt(i);
        }

        CIMProfileFrame cimProfileFrame = await Util.CloneAsync<CIMElement>(sourceProfileFrame.ProfileFrame.CIMElement) as CIMProfileFrame;
        cimProfileFrame.Obstacles = sourceItems.ToArray();
        await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { sourceProfileFrame.ProfileFrame.Name },
          new CIMElement[] { cimProfileFrame }, Properties.Resources.OperationReorderProfileFrameObstacle, dragging: false, rebuildTOC: true));

        if (!ReferenceEquals(sourceItems, targetItems))
        {
          cimProfileFrame = await Util.CloneAsync<CIMElement>(targetProfileFrame.CIMElement) as CIMProfileFrame;
          cimProfileFrame.Obstacles = targetItems.ToArray();
          await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { targetProfileFrame.Name },
            new CIMElement[] { cimProfileFrame }, Properties.Resources.OperationMoveProfileFrameObstacle, dragging: false, rebuildTOC: true));
        }
        return true;
      }

      return true;
    }
    /// <summary>
    /// Either moves the dragged legend items or, when none qualify, adds new items for dragged
    /// layers. The target resolves to a legend, a CIM insert index and a manual column, where -1
    /// leaves placement to automatic layout.
    /// </summary>
    internal static async System.Threading.Tasks.Task<bool> OnDropLegendItemAsync(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo, object targetItem, int insertIndex)
    {
      // Null when the drag data is not a TOCDragPayload; it is used only for the layer URIs.
      TOCDragPayload payload = dropInfo.Data as TOCDragPayload;

      int targetIndex = 0;
      int newItemColumn = -1; //Auto-Layout

      ArcGIS.Desktop.Layouts.Legend targetLegend = targetItem as ArcGIS.Desktop.Layouts.Legend;
      if (targetLegend == null)
      {
        // A legend row target inserts at index 0 and expands the legend row.
        TOCLegendViewModel targetLegendVM = targetItem as TOCLegendViewModel;
        if (targetLegendVM != null)
        {
          targetLegend = targetLegendVM.Legend;
          targetLegendVM.IsExpanded = true;
        }
        else
        {
          TOCLegendItemViewModel targetLegendItemVM = targetItem as TOCLegendItemViewModel;
          if (targetLegendItemVM != null)
          {
            targetLegendVM = targetLegendItemVM.FindParent<TOCLegendViewModel>();
            targetLegend = targetLegendVM?.Legend;

            // Starts from the target item's CIM index and moves one past it when the target's TOC
            // row is before the insert index, meaning the drop lands below it; example: CIM index
            // 5, TOC row 2 and insert index 3 give 6.
            targetIndex = IndexOf(targetLegendVM, targetLegendItemVM);

            if (targetLegendItemVM.Parent.Children.IndexOf(targetLegendItemVM) < insertIndex)
              targetIndex++;

            // Items dropped next to a row inside a category take that category's position among
            // the legend's children as their column.
            newItemColumn = targetLegendItemVM.Parent is TOCCategoryViewModel ? targetLegendVM.Children.IndexOf(targetLegendItemVM.Parent) : -1;
          }
          else
          {
            TOCCategoryViewModel targetLegendCatVM = targetItem as TOCCategoryViewModel;
            if (targetLegendCatVM != null)
            {
              targetLegendVM = targetLegendCatVM.FindParent<TOCLegendViewModel>();
              targetLegend = targetLegendVM?.Legend;

              // A category target uses its own position as the column and inserts after the last
              // item of the nearest earlier non-empty category, or at 0 if there is none; example:
              // with categories [two items, empty, target], the loop skips index 1 and uses the
              // CIM index of category 0's last item plus one.
              newItemColumn = targetLegendCatVM.Parent.Children.IndexOf(targetLegendCatVM);
              targetIndex = 0;
              for (int i = newItemColumn - 1; i >= 0; i--)
              {
                if (targetLegendCatVM.Parent.Children[i].Children?.Any() == true)
                {
                  targetIndex = IndexOf(targetLegendVM, targetLegendCatVM.Parent.Children[i].Children.LastOrDefault() as TOCLegendItemViewModel) + 1;
                  break;
                }
              }
            }
          }
        }
      }

      Layout layout = LayoutsModule.ActiveLayoutView.Layout;
      if (layout == null || targetLegend == null)
        return false;

      List<TOCLegendItemViewModel> items = new List<TOCLegendItemViewModel>();
      foreach (var item in dropInfo.Items)
      {
        // Items the target legend would refuse are left out silently; if none remain, the layer
        // branch runs.
        if (item.Data is TOCLegendItemViewModel && Legend.CanDropItem(targetLegend, item.Data as TOCLegendItemViewModel))
          items.Add(item.Data as TOCLegendItemViewModel);
      }

      if (items.Count > 0)
      {
        var sourceLegendVM = items[0].FindParent<TOCLegendViewModel>();
        List<CIMLegendItem> sourceItems = new List<CIMLegendItem>((sourceLegendVM.Legend.CIMElement as CIMLegend).Items);
        List<CIMLegendItem> targetItems = sourceLegendVM.Legend == targetLegend ? sourceItems : new List<CIMLegendItem>((targetLegend.CIMElement as CIMLegend).Items);

        // The manual column is written into each item's existing LegendItem before removal, so the
        // moved CIM objects carry the new column into the target.
        foreach (TOCLegendItemViewModel item in items)
        {
          if (item is not null)
          {
            TOCLegendItemViewModel newlib = item as TOCLegendItemViewModel;
            newlib.LegendItem.ManualColumn = newItemColumn;
          }
          int index = IndexOf(sourceLegendVM, item);
          // An item whose name and layer are not found in the source legend leaves no placeholder
          // but is still inserted into the target.
          if (index >= 0)
          {
            sourceItems.RemoveAt(index);
            sourceItems.Insert(index, null);
          }       
        }

        // Inserting in reverse at one index keeps the dragged order in the target list.
        foreach (var item in items.Reverse<TOCLegendItemViewModel>())
        {
          targetItems.Insert(targetIndex, item.LegendItem);
        }

        for (int i = sourceItems.Count - 1; i >= 0; i--)
        {
          if (sourceItems[i] == null)
            sourceItems.RemoveAt(i);
        }

        CIMLegend cimLegend = await Util.CloneAsync<CIMElement>(sourceLegendVM.Legend.CIMElement) as CIMLegend;
        cimLegend.Items = sourceItems.ToArray();
        await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { sourceLegendVM.Legend.Name },
          new CIMElement[] { cimLegend }, Properties.Resources.OperationReorderLegendItems, dragging: false, rebuildTOC: true));

        if (!ReferenceEquals(sourceItems, targetItems))
        {
          cimLegend = await Util.CloneAsync<CIMElement>(targetLegend.CIMElement) as CIMLegend;
          cimLegend.Items = targetItems.ToArray();
          cimLegend.Expanded = true;
          await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { targetLegend.Name },
            new CIMElement[] { cimLegend }, Properties.Resources.OperationMoveLegendItems, dragging: false, rebuildTOC: true));
        }

        return true;
      }
      else
      {
        // Layer branch: builds new legend items on the QueuedTask thread, from the payload's map
        // member URIs when there are any, otherwise from the TOCLayerViewModel items in the drop.
        List<CIMLegendItem> lcimLegendSources = new List<CIMLegendItem>();
        if (payload?.MapMemberURIs?.Any() == true)
        {
          await QueuedTask.Run(() =>
          {
            foreach (var lyruri in payload.MapMemberURIs)
            {
              // URIs that do not resolve to a layer are skipped.
              var lyr = LayoutsModule.MappingInternal.GetLayer(lyruri);
              if (lyr != null)
                ElementFactoryInternal.AddItem(targetLegend?.CIMLegend, lyr, lcimLegendSources);
            }
          });
        }
        else
        {
          await QueuedTask.Run(() =>
            {
              foreach (var item in dropInfo.Items)
              {
                if (item.Data is TOCLayerViewModel)
                  ElementFactoryInternal.AddItem(targetLegend?.CIMLegend, (item.Data as TOCLayerViewModel).Layer, lcimLegendSources);
              }
            });
        }

        if (lcimLegendSources.Count() > 0)
        {
          // Reversing and then inserting each item at one index keeps the original order; example:
          // [L1, L2] is reversed to [L2, L1], and inserting both at index i leaves L1 before L2.
          lcimLegendSources.Reverse();
          // The list starts from the live definition's items, and a null Items array is treated as
          // empty.
          CIMLegend cimLegend = targetLegend.CIMElement as CIMLegend;
          List<CIMLegendItem> targets = new List<CIMLegendItem>();
          if (cimLegend.Items != null)
            targets.AddRange(cimLegend.Items);
        
          foreach (var source in lcimLegendSources)
          {
            source.ManualColumn = newItemColumn;
            targets.Insert(targetIndex, source);
          }
          CIMLegend cimLegendTarget = await Util.CloneAsync<CIMElement>(targetLegend.CIMElement) as CIMLegend;
          // A legend with no map frame is bound to the active view's default map frame, if there
          // is one.
          if (string.IsNullOrEmpty(cimLegendTarget.MapFrame))
            cimLegendTarget.MapFrame = LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name;
          cimLegendTarget.Items = targets.ToArray();
          cimLegendTarget.Expanded = true;
          await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, new string[] { targetLegend.Name },
            new CIMElement[] { cimLegendTarget }, Properties.Resources.OperationUpdateLegends, dragging: false, rebuildTOC: true));
        }

        // Returns true even when no layer produced a legend item.
        return true;
      }
    }

    /// <summary>
    /// This is async void, so any exception would escape to the dispatcher. The catch handles all
    /// of them and shows the error message to the user.
    /// </summary>
    public override async void OnDrop(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo)
    {
      // Only execute if we are in the GUI thread...
      LayoutUtil.EnsureGUIThread(true);

      // Helpers run in a fixed order and the first true result ends the drop; if every helper
      // returns false, the drop ends without a message.
      try
      {
        int insertIndex = dropInfo.InsertIndex;
        object targetItem = dropInfo.TargetItem;
        bool cacheItemsInMapHandler = false;
        // A cached position from the last drag-over replaces dropInfo's own target and index and
        // is cleared at once, so a later drop cannot reuse it.
        if (_cachedInsertIndex > -1)
        {
          insertIndex = _cachedInsertIndex;
          targetItem = _cachedTargetItem;
          cacheItemsInMapHandler = true;
          ClearCache();
        }

        // OnDropMapAsync runs first and claims every TOCItemViewModel target.
        if (await OnDropMapAsync(dropInfo, targetItem, insertIndex, cacheItemsInMapHandler))
          return;

        if (await OnDropElementAsync(dropInfo, targetItem, insertIndex))
          return;

        if (await OnDropTableFrameFieldAsync(dropInfo, targetItem, insertIndex))
          return;

        if (await OnDropLegendItemAsync(dropInfo, targetItem, insertIndex))
          return;

        if (await OnDropExtentIndicatorAsync(dropInfo, targetItem, insertIndex))
          return;

        if (await OnDropMapGridAsync(dropInfo, targetItem, insertIndex))
          return;

        if (await OnDropProfileFrameOISAsync(dropInfo, targetItem, insertIndex))
          return;
        
        if (await OnDropProfileFrameObstacleAsync(dropInfo, targetItem, insertIndex))
          return;
      }
      catch (Exception ex)
      {
        // Only the exception's message is shown; the drop stops at the helper that threw.
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
      }
    }
    #endregion

    /// <summary>
    /// Returns the layout for top-level elements, the group's element for elements inside a group,
    /// and null for any other parent.
    /// </summary>
    protected IElementContainer GetElementContainer(TOCElementViewModel elementItem)
    {
      if (elementItem.Parent is TOCLayoutViewModelBase)
        return (elementItem.Parent as TOCLayoutViewModelBase).Layout;
      else if (elementItem.Parent is TOCGroupElementViewModel)
        return ((elementItem.Parent as TOCGroupElementViewModel).Element) as IElementContainer;

      return null;
    }

    #endregion IDropTarget Implementations
    
    #region Private Helpers

    /// <summary>
    /// Returns the item itself when it is a TOCMapViewModel, otherwise its nearest TOCMapViewModel
    /// ancestor, which may be null.
    /// </summary>
    private TOCMapViewModel GetTOCMapViewModel(TOCItemViewModel tocItem)
    {
      TOCMapViewModel viewModel = tocItem as TOCMapViewModel;

      if (null == viewModel)
      {
        viewModel = tocItem.FindParent<TOCMapViewModel>();
      }

      return viewModel;
    }

    #endregion
  }
}
