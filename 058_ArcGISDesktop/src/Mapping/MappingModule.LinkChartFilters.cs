/*
 * Relays link chart filter changes to the matching link charts and filter groups, and adds browsed
 * data to a group layer or the map root. It also synchronizes a map with its portal item source
 * and restores selection after a delayed selection pass. Each link chart method takes parallel
 * arrays keyed by chart path and ids, finds the chart in the map on the queued worker thread, and
 * hands removals to the chart or filter group. Property updates are applied to the filters, and
 * the resulting change events are then published on the UI thread.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping.Events;
using Properties = ArcGIS.Desktop.Internal.Mapping.Properties;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule : Module, IDesignViewItem, IInternalDesignView, ILinkChartSync, _ILabelingServiceCallback, _IAnalyst3DLayerServiceCallback, _IMapAuthoringServiceCallback, _IRendererServiceCallback, IInternalMappingItemInfo, IInternalMappingModule, IArcGISModuleMetadata, IDataSourcesContentProvider, IMappingSettingsInternal, IPreplannedMapAreasHelper, _IObject3DRenderingFilterServiceCallback, IOrientedImagerySync, IPointCloudLayerSync, ITimelineSync, IVoxelLayerSync
  {
    #region public API methods

    /// <summary>
    /// Index i of the two arrays pairs one chart path with one removed group id, so a chart is
    /// notified one group at a time. The id array must be at least as long as the path array, or
    /// indexing throws inside the queued task. The method returns without waiting for that task.
    /// </summary>
    public void LinkChartFilterGroupsRemoved(
      string mapPath, 
      string[] linkChartPaths, 
      string[] linkChartFilterGroupIds)
    {
      QueuedTask.Run(() =>
      {
        // When no map is found, the null-conditional cast makes every chart lookup null, so every
        // entry is skipped.
        var map = Internal.FindMap(mapPath);
        for (int i = 0; i < linkChartPaths.Length; i++)
        {
          var linkChartPath = linkChartPaths[i];
          var groupId = linkChartFilterGroupIds[i];
          var linkChart = ((IInternalMap)map)?.FindLinkChart(linkChartPath);
          if (linkChart is null) continue;
          linkChart.OnLinkChartFilterGroupsRemoved(new string[] { groupId });
        }
      });
    }

    /// <summary>
    /// Same parallel-array convention as above, with three arrays: index i names the chart, the
    /// filter group and the removed filter.
    /// </summary>
    public void LinkChartFiltersRemoved(
      string mapPath,
      string[] linkChartPaths,
      string[] linkChartFilterGroupIds,
      string[] linkChartFilterIds)
    {
      QueuedTask.Run(() =>
      {
        var map = Internal.FindMap(mapPath);
        for (int i = 0; i < linkChartPaths.Length; i++)
        {
          var linkChartPath = linkChartPaths[i];
          var filterGroupId = linkChartFilterGroupIds[i];
          var filterId = linkChartFilterIds[i];
          var linkChart = ((IInternalMap)map)?.FindLinkChart(linkChartPath);
          // Group ids match case-insensitively. A missing chart, a chart with no groups or an
          // unknown group id skips only this entry.
          var filterGroup = linkChart?.FilterGroups?.FirstOrDefault(x => string.Equals(x.ID, filterGroupId, StringComparison.OrdinalIgnoreCase));
          if (filterGroup is null) continue;
          filterGroup.OnLinkChartFiltersRemoved(new string[] { filterId });
        }
      });
    }

    /// <summary>
    /// The four arrays share index j, giving the group id, filter id, property and new value of one
    /// update. The chart is resolved once for the whole batch.
    /// </summary>
    public void LinkChartFiltersUpdated(
      string mapPath,
      string linkChartPath,
      string[] linkChartFilterGroupIds,
      string[] linkChartFilterIds,
      LinkChartFilterProperty[] properties,
      object[] values)
    {
      QueuedTask.Run(() =>
      {
        var map = Internal.FindMap(mapPath);
        List<LinkChartFilter> updateFilters = new List<LinkChartFilter>();
        List<LinkChartFilterGroup> updateFilterGroups = new List<LinkChartFilterGroup>();
        var linkChart = ((IInternalMap)map)?.FindLinkChart(linkChartPath);
        
        // not in this map, so bail
        if (linkChart is null)
          return;
        // Mismatched id counts abandon the whole batch before any filter is touched.
        if (linkChartFilterGroupIds.Count() != linkChartFilterIds.Count())
          return;
        if (linkChart.FilterGroups is null)
          return;
        var filterGroups = linkChart.FilterGroups;
        // The outer loop runs over the chart's groups and the inner loop over every requested
        // update, so the collected lists follow the chart's group order rather than request order.
        for (int i = 0; i < filterGroups.Count; i++)
        {
          var group = filterGroups[i];
          var filters = group.Filters;
          if (filters is null || filters.Count == 0)
            continue;
          for (int j = 0; j < linkChartFilterIds.Length; j++)
          {
            var filterGroupId = linkChartFilterGroupIds[j];
            var filterId = linkChartFilterIds[j];
            if (!string.Equals(group.ID, filterGroupId, StringComparison.OrdinalIgnoreCase)) 
              continue;
            // Filter ids are compared case-sensitively, unlike group ids.
            var filter = filters.FirstOrDefault(x => string.Equals(x.ID, filterId));
            if (filter is null)
              continue;
            // The value is written before any event is built, so an update stays applied even when
            // the length check below suppresses the events.
            filter.UpdateProperty(properties[j], values[j]);
            updateFilters.Add(filter);
            updateFilterGroups.Add(group);
          }
        }
        var filterArray = updateFilters.ToArray();
        var filterGroupArray = updateFilterGroups.ToArray();
        // Events go out only when every requested update found its filter. For example, 3
        // properties with only 2 filters found publishes nothing.
        if (filterArray.Length == 0 || properties.Length == 0 || filterArray.Length != properties.Length)
          return;
        // The event args take parallel arrays, so the single chart is repeated once per updated
        // filter, and each group entry reports the Filters property.
        var linkChartArray = Enumerable.Repeat(linkChart, filterArray.Length).ToArray();
        var filterPayload = new LinkChartFilterPropertiesChangedEventArgs(linkChartArray, filterGroupArray, filterArray, properties);
        var filterGroupPayload = new LinkChartFilterGroupPropertiesChangedEventArgs(
          linkChartArray, 
          filterGroupArray, 
          Enumerable.Repeat(LinkChartFilterGroupProperty.Filters, filterGroupArray.Length).ToArray());
        var linkChartPayload = new LinkChartPropertiesChangedEventArgs(
          new LinkChart[] { linkChart }, 
          new LinkChartProperty[] { LinkChartProperty.LinkChartFilterGroups });
        // A one-element array of default hints pairs with the single chart.
        MapMemberPropertiesChangedEventArgs mapMemberPayload = new MapMemberPropertiesChangedEventArgs(
          new MapMemberEventHint[1], 
          new[] { linkChart });
        // The four events are published on the UI thread in this order: filter, group, chart, then
        // map member.
        Utilities.RunOnUIThread(() =>
        {
          LinkChartFilterPropertiesChangedEvent.Publish(filterPayload);
          LinkChartFilterGroupPropertiesChangedEvent.Publish(filterGroupPayload);
          LinkChartPropertiesChangedEvent.Publish(linkChartPayload);
          MapMemberPropertiesChangedEvent.Publish(mapMemberPayload);
        });
      });
    }

    /// <summary>
    /// Add data to a group layer (or map).
    /// </summary>
    /// <param name="groupLayerID">The group layer id.  If this value is 0 it will add to the root of the map</param>
    public async Task AddDataToGroupLayer(int groupLayerID)
    {
      // Without an active map view there is no target, and nothing is shown.
      var map = MappingModule.ActiveMapViewInternal?.Map; // 0 indicate root of map
      if (map == null)
        return;
      string browseFilter = ItemFilters.Composite_AddToMap;
      var activeCanvas = MappingModule.ActiveMapView;
      // A map whose default viewing mode is stereo switches the browse filter to the stereo-map
      // item set.
      if (activeCanvas != null && activeCanvas.Map.DefaultViewingMode == MapViewingMode.MapStereo)
        browseFilter = ItemFilters.Composite_AddToStereoMap;

      var browseDlg = new BrowseEnvironment(browseFilter)
      {
        Title = Properties.Resources.AddDataTitle,
        IsSaveMode = false,
        SaveLocation = true,
        IsMultipleSelect = true
      };

      bool? dialogResult = BrowseDialog.ShowDialog(browseDlg);

      // Cancel or a null result ends the method without adding anything.
      if (dialogResult != true)
        return;

      var itemInfos = new List<ItemInfoValue>(browseDlg.SelectedItems.Count());
      var collectionList = new List<IMappableItem>();
      // Mappable items add themselves to the group layer (or map). All other items go in as item
      // infos.
      foreach (var browseItem in browseDlg.SelectedItems)
      {
        if (browseItem is IMappableItem)
        {
          collectionList.Add(browseItem as IMappableItem);
        }
        else
        {
          itemInfos.Add(((IItemInternal)browseItem).ItemInfoValue);
        }
      }
      if (collectionList.Count > 0)
      {
        await QueuedTask.Run(() =>
        {
          // If no container is found for the id, or the layer found can't hold layers, the items
          // go into the map itself.
          var container = ((ILayerContainerInternal)map).FindLayer(groupLayerID, true) as ILayerContainerEdit ?? map;
          foreach (IMappableItem item in collectionList)
          {
            // Each mappable item adds itself; -1 is passed as the position, the same as the
            // item-info call below.
            item.OnAddToMap(map, container, -1);
          }
        });
      }

      // This runs after the mappable items are handled and also when itemInfos is empty.
      await ((IInternalMap)map).AddItemInfosAsync(itemInfos.ToArray(), -1, groupLayerID);
    }

    /// <summary>
    /// Synchronize current map to associated map in portal
    /// </summary>
    /// <param name="path">Path to the map</param>
    /// <returns>Task for currently execution operation</returns>
    public async Task<bool> SynchronizeMapWithPortalItemMapAsync(string path)
    {
      Map sourceMap = await Internal.GetMapAsync(path);
      if (sourceMap == null)
        return false;
      // Test mode skips the confirmation prompt; answering No returns false without syncing.
      if (!FrameworkApplication.TestMode && DialogManager.ShowMessageBox(Properties.Resources.SyncPortalSourceMapPrompt, Properties.Resources.SyncPortalSourceMap, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
        return false;
      try
      {
        using var ps = new ProgressorSource(string.Format(Properties.Resources.SyncingMapWithSource, sourceMap.Name), false);
        // New member operations stay blocked on the map while the service call runs.
        sourceMap.BlockNewMemberOperation = true;
        // Bookmarks stored for this map path are cleared before the sync.
        _bookmarksManager?.ClearMapBookmarks(path);
        await Utilities.MakeBasicServiceCallAsync(() =>
          Current.MapAuthoringService.SynchronizePortalItemMapAndSyncPortalItemSourceMap(path), ps.Progressor);
        sourceMap.BlockNewMemberOperation = false;
      }
      catch (ArgumentException ae)
      {
        // Only ArgumentException is caught: it is rethrown in test mode and otherwise shown and
        // reported as false. Other exceptions propagate to the caller.
        if (FrameworkApplication.TestMode)
          throw;
        DialogManager.ShowMessageBox(ae.Message, Properties.Resources.SyncPortalSourceMap, MessageBoxButton.OK, MessageBoxImage.Question);
        return false;
      }
      return true;
    }

    #endregion

    private sealed partial class DelayedSelectionRestore
    {
      /// <summary>
      /// Temporarily makes resetLayers selectable, waits for the view to finish selecting, and
      /// queries within the view-size extent. It then copies each layer's selection into the query
      /// session and makes resetLayers unselectable again.
      /// </summary>
      internal async Task delayResetSelectabilityWithNoProgress()
      {
        if (resetLayers.Count() > 0 && map != null)
        {
          map.UpdateMapMember(resetLayers, LayerProperty.Selectability, new List<bool>(Enumerable.Repeat(true, resetLayers.Count())).Select(b => (object)b).ToArray());
        }
        Geometry extent;
        // The view size is scaled by the transform's diagonal. For example, 800x600 at scale 1.5
        // gives a 1200x900 rectangle from the origin; a zero in either dimension falls back to the
        // current view extent.
        double dx = viewSize.Width * transform.M11, dy = viewSize.Height * transform.M22;
        if (dx == 0 || dy == 0)
          extent = mapView.GetExtent();
        else
        {
          var coords = new List<Coordinate2D>();
          coords.Add(new Coordinate2D(0, 0));
          coords.Add(new Coordinate2D(dx, 0));
          coords.Add(new Coordinate2D(dx, dy));
          coords.Add(new Coordinate2D(0, dy));
          // The corners run (0,0), (dx,0), (dx,dy), (0,dy), and no spatial reference is given.
          extent = global::ArcGIS.Core.Geometry.PolygonBuilder.CreatePolygon(coords, null);
        }
        // Polls every 100 ms while the view is busy and selecting. Closing the view returns early,
        // which skips resetting selectability at the end.
        while (mapView.Busy && mapView.IsSelecting)
        {
          await global::System.Threading.Tasks.Task.Delay(100);
          if (mapView.IsClosing)
            return;
        }
        if (mapView.IsSelecting)
        {
          mapView.InternalQueryFeaturesFromGeometry(extent, true, false, false, null);

          if (mapView.IsSelecting)
          {
            // The selection produced by the query is read from the session's auxiliary buffer and
            // turned into a selection set.
            long[] selState = Current.MapQueryService.GetAuxiliarySelectionBuffer(mapView.QuerySessionID);
            var ss = SelectionSetInternal.FromBuffer(mapView.Map, selState, "");

            foreach (var plu in layers)
            {
              var _layer = plu;
              if (_layer != null && _layer.Valid)
              {
                // Mosaic layers are swapped for their selectable sub-layer before the support
                // check.
                if (_layer is MosaicLayer || _layer is ImageMosaicSubLayer)
                  _layer = GetSelectableMosaicSubLayer(_layer);
                if (SelectionSupport.LayerSupportsSelection(_layer))
                {
                  // The buffer is count-prefixed: ids {5,9} become {2,5,9}. A layer with no
                  // selection sends {0}, which carries an empty selection.
                  long[] selForLayer = new long[1];
                  if (ss.MapMembers.Contains(_layer) && ss[_layer].Count() > 0)
                    selForLayer = new long[]{ss[_layer].Count()}.Concat<long>(ss[_layer]).ToArray();
                  Current.MapQueryService.SetLayerSelection(mapView.QuerySessionID, ((IInternalMapMember)_layer).ID, selForLayer, false);
                }
              }
            }
          }
        }
        // Puts resetLayers back to unselectable, undoing the first step.
        if (resetLayers.Count() > 0 && map != null)
        {
          map.UpdateMapMember(resetLayers, LayerProperty.Selectability, new List<bool>(Enumerable.Repeat(false, resetLayers.Count())).Select(b => (object)b).ToArray());
        }
      }
    }
  }
}
