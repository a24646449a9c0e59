using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// Drags the layers of one map's contents and moves them where they are dropped in the same map: onto a group layer (into it, at
  /// its top), onto a layer (to its place in its container) or onto the map (at the drop's index among its layers). A handler that
  /// holds the map's items inside its own tree (a layout's contents) sets the target and index it worked out with SetCache for one
  /// drag over or drop and clears them after.
  /// </summary>
  public class TOCMapDropHandler : IDropTarget, IDragSource
  {
    private readonly TOCMapViewModel _mapViewModel;
    private object _cachedTargetItem;
    private int _cachedInsertIndex = -1;

    public TOCMapDropHandler(TOCMapViewModel mapViewModel)
    {
      _mapViewModel = mapViewModel;
    }

    /// <summary>The target and insert index that the next drag over or drop use instead of the drop's own.</summary>
    public void SetCache(object targetItem, int insertIndex)
    {
      _cachedTargetItem = targetItem;
      _cachedInsertIndex = insertIndex;
    }

    public void ClearCache()
    {
      _cachedTargetItem = null;
      _cachedInsertIndex = -1;
    }

    /// <summary>Carries the item dragged (or the items, when several are selected) of those that can be dragged.</summary>
    public void StartDrag(DragInfo dragInfo)
    {
      var items = (dragInfo.SourceItems ?? new[] { dragInfo.SourceItem }).OfType<TOCItemViewModel>().Where(item => item.CanDrag).ToList();
      if (items.Count == 0)
        return;
      dragInfo.Data = items.Count == 1 ? items[0] : items;
      dragInfo.Effects = DragDropEffects.Move;
    }

    public void OnDragOver(DropInfo dropInfo)
    {
      dropInfo.Effects = GetMove(dropInfo, out _, out _, out _) ? DragDropEffects.Move : DragDropEffects.None;
    }

    public void OnDrop(DropInfo dropInfo)
    {
      if (!GetMove(dropInfo, out var layers, out var group, out int position))
        return;
      dropInfo.Handled = true;
      var map = _mapViewModel.Map;
      // Moved last first, each to the same position, so the layers keep their order there.
      QueuedTask.Run(() =>
      {
        foreach (var layer in Enumerable.Reverse(layers))
          map.MoveLayer(layer, group, position);
      });
    }

    /// <summary>The layers dragged and where they go; false when the drop is not a move of this map's layers.</summary>
    private bool GetMove(DropInfo dropInfo, out List<Layer> layers, out GroupLayer group, out int position)
    {
      group = null;
      position = 0;
      var dragged = dropInfo.Data is TOCItemViewModel one ? new List<TOCItemViewModel> { one }
        : (dropInfo.Data as IEnumerable)?.OfType<TOCItemViewModel>().ToList() ?? new List<TOCItemViewModel>();
      layers = dragged.OfType<TOCLayerViewModel>().Select(item => item.Layer).Where(layer => layer?.Map == _mapViewModel.Map).ToList();
      if (layers.Count == 0 || layers.Count != dragged.Count)
        return false;

      var target = _cachedTargetItem ?? dropInfo.TargetItem;
      int insertIndex = _cachedTargetItem != null ? _cachedInsertIndex : dropInfo.InsertIndex;
      if (target == _mapViewModel)
      {
        position = System.Math.Max(insertIndex, 0);
        return true;
      }
      if (target is not TOCLayerViewModel targetItem || targetItem.Layer?.Map != _mapViewModel.Map)
        return false;
      var targetLayer = targetItem.Layer;
      // A layer can't go into itself or a group inside it.
      for (var containerLayer = targetLayer; containerLayer != null; containerLayer = containerLayer.Parent as Layer)
      {
        if (layers.Contains(containerLayer))
          return false;
      }
      if (targetLayer is GroupLayer targetGroup)
      {
        group = targetGroup;
        return true;
      }
      group = targetLayer.Parent as GroupLayer;
      position = System.Math.Max(targetLayer.GetContainerIndex(), 0);
      return true;
    }
  }
}
