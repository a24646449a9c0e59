/*
 * Keeps the map's selection and the timeline's temporal item selection in step, in both
 * directions. When the timeline selection changes, the matching open map is selected or cleared,
 * and listening for map selection is paused meanwhile. When that map's selection changes, each
 * temporal item's selected and selection-filter flags are recomputed from the selected OIDs.
 * Instances come only from CreateAsync, and no events are subscribed in test mode.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;
using ArcGIS.Desktop.Intelligence.Configuration.ViewModels;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using static ArcGIS.Desktop.Framework.FrameworkApplication;
using ProHelper = ArcGIS.Desktop.Intelligence.Configuration.Helpers.ProHelper;
using MapProxy = ArcGIS.Desktop.Intelligence.Configuration.Proxy.MapProxy;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
  internal class TimelineSelectionManager
  {
    private readonly ITimelineMapPaneViewModel _timelineMapPaneViewModel = null;
    /// <summary>
    /// Token of the current map-selection subscription, replaced each time the handler is
    /// resubscribed after a timeline-driven change.
    /// </summary>
    SubscriptionToken mapSelectionChangedToken = null;
    private TimelineSelectionManager(ITimelineMapPaneViewModel timelineMapPaneVM)
    {
      _timelineMapPaneViewModel = timelineMapPaneVM;

      if (!TestMode)
      {
        this.mapSelectionChangedToken = MapSelectionChangedEvent.Subscribe(OnMapSelectionChangedEvent, false);
        TimelineSelectionChangedEvent.Subscribe(OnTimelineSelectionChangedEvent);
      }
    }

    private async void OnTimelineSelectionChangedEvent(TimelineSelectionChangedEventArgs obj)
    {
      //find our map
      var activeMap = ProHelper.GetMapsFromMapPanes().FirstOrDefault(m => m.URI.Equals(obj.MapURI));
      // The event names a map that is not shown in any map pane, so there is nothing to select.
      if (activeMap == null) return;
      // Unsubscribe while this code changes the map selection, so the change does not come back
      // through OnMapSelectionChangedEvent; it is resubscribed once the map is updated.
      MapSelectionChangedEvent.Unsubscribe(this.mapSelectionChangedToken);
      // An empty OID dictionary means the timeline selection was cleared, so the map selection is
      // cleared too.
      if (obj.DictionaryMapMember2OIDs.Any())
      {
        //we need an updated dictionary with the actual member i.e. Feature Layer or Standalone Table. not the one from our time line config. 
        var updatedDictionary = await QueuedTask.Run(() =>
        {
          // The combination method (new, add, remove and so on) comes from the keys carried by the
          // event.
          activeMap.SetSelection(SelectionSet.FromDictionary(obj.DictionaryMapMember2OIDs), obj.Keys.GetMapSelectionCombinationMethod()); var temp = activeMap.GetSelection().ToDictionary();
          return temp;
        });
      }
      else
      {
        await QueuedTask.Run(() =>
        {
          SelectionManager.ClearSelection(new MapProxy(activeMap), Keyboard.Modifiers);
        });
      }
      this.mapSelectionChangedToken = MapSelectionChangedEvent.Subscribe(OnMapSelectionChangedEvent, false);
      _timelineMapPaneViewModel.TriggerNotifyPropertyChangedForSelectionReadout();
      // Filter flags and the filtered count are only refreshed when selection filtering is on.
      if (_timelineMapPaneViewModel.SelectionFilterEnabled)
      {
        _timelineMapPaneViewModel.TimelineControlViewModel?.TemporalItems.UpdateFilteredBySelection();

        _timelineMapPaneViewModel.TriggerTimelineControlRefresh();

        if (_timelineMapPaneViewModel.TimelineControlViewModel?.TemporalItems != null)
        {
          // Counts items with any filtered-by flag set, not just the selection flag.
          _timelineMapPaneViewModel.TimelineControlViewModel.FilteredTemporalItemsCount = _timelineMapPaneViewModel.TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.None);
        }
      }
    }

    private async Task<TimelineSelectionManager> InitializeAsync()
    {
      return this;
    }

    /// <summary>
    /// The constructor is private, so this is the way to get an instance; the task completes with
    /// the new manager.
    /// </summary>
    internal static Task<TimelineSelectionManager> CreateAsync(ITimelineMapPaneViewModel timelineMapPaneVM)
    {
      var ret = new TimelineSelectionManager(timelineMapPaneVM);
      return ret.InitializeAsync();
    }

    /// <summary>
    /// Handles the MapSelectionChangedEvent
    /// </summary>
    private async void OnMapSelectionChangedEvent(MapSelectionChangedEventArgs obj)
    {
      // Ignore selection changes on other maps, or when the view model is not the concrete type
      // that knows its map URI.
      if (!(_timelineMapPaneViewModel is TimelineMapPaneViewModel tm && obj.Map.URI == tm.MapURI))
        return;

      await this.SetTemporalItemsSelection(obj.Selection.ToDictionary());

      if (_timelineMapPaneViewModel.SelectionFilterEnabled)
      {
        _timelineMapPaneViewModel.TimelineControlViewModel?.TemporalItems.UpdateFilteredBySelection();


        _timelineMapPaneViewModel.TriggerTimelineControlRefresh();
      }
      _timelineMapPaneViewModel.TriggerNotifyPropertyChangedForSelectionReadout();

      // Unlike the timeline-driven path, the filtered count is refreshed here even when selection
      // filtering is off.
      if (_timelineMapPaneViewModel.TimelineControlViewModel?.TemporalItems != null)
      {
        _timelineMapPaneViewModel.TimelineControlViewModel.FilteredTemporalItemsCount = _timelineMapPaneViewModel.TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.None);
      }
    }

    /// <summary>
    /// Resets every item to unselected and removes its Selection filter flag, leaving other filter
    /// flags as they are, then recounts.
    /// </summary>
    private void ClearTemporalItemsSelection()
    {
      if (_timelineMapPaneViewModel?.TimelineControlViewModel?.TemporalItems == null)
        return;

      Parallel.ForEach(_timelineMapPaneViewModel.TimelineControlViewModel?.TemporalItems, (p) =>
      {
        p.IsSelected = false;
        p.IsFilteredBy = p.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Selection);
      });

      if (_timelineMapPaneViewModel.TimelineControlViewModel?.TemporalItems != null)
      {
        _timelineMapPaneViewModel.TimelineControlViewModel.FilteredTemporalItemsCount = _timelineMapPaneViewModel.TimelineControlViewModel.TemporalItems.Count(x => x.IsFilteredBy != TimelineFilteredByEnum.None);
      }
    }

    /// <summary>
    /// Set selection flag of temporalItems found within the passed selection
    /// </summary>
    /// <param name="selection"></param>
    private async Task SetTemporalItemsSelection(Dictionary<MapMember, List<Int64>> selection)
    {
      //We weren't initialized or don't have any TemporalItems (hence, nothing to select)
      if (_timelineMapPaneViewModel.TimelineControlViewModel == null)
        return;

      //Clear existing TemporalItem selections
      this.ClearTemporalItemsSelection();

      //Timeline mapview
      var mapThing = (_timelineMapPaneViewModel as TimelineMapPaneViewModel)?.TimelineMapping;
      // Only the concrete view model exposes the mapping needed to know the timeline's feature
      // layers; otherwise items stay cleared.
      if (mapThing != null)
      {
        //Filter the selection to [almost] just FeatureLayers that we have TemporalItems for
        var layers = await mapThing.GetFeatureLayersAsync();
        // Selection entries for map members that are not timeline feature layers, such as
        // standalone tables, are skipped.
        Parallel.ForEach(selection.Where(s => layers.Any(l => l == s.Key)), (item) =>
        {
          Parallel.ForEach(_timelineMapPaneViewModel.TimelineControlViewModel.TemporalItems.Where(t => t.LayerInfo.URI == item.Key.URI), (p) =>
            {
              if (p.LayerInfo.URI.Equals(item.Key.URI))
              {
                // For example, with selection {layerA: [3, 7]}, layerA's item with OID 7 is
                // selected and its item with OID 5 is not. With filtering on, OID 5 also gets the
                // Selection filter flag. Items of layers with no entry keep the cleared state.
                p.IsSelected = item.Value.Contains(p.OID);
                if (_timelineMapPaneViewModel.SelectionFilterEnabled)
                {
                  p.IsFilteredBy = p.IsSelected ? p.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Selection) : p.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Selection);
                }
              }
            });
        });
      }
    }
  }
}
