/*
 * Keeps a timeline pane and its map in step on selection. It listens to the map's
 * selection-changed event and to three timeline selection events. Between a timeline "changing"
 * and "completed" event, it drops the map subscription, so map selection changes made in between
 * are not fed back into the timeline. When the timeline selection changes, it updates the pane's
 * time ranges and view models. If this pane raised the change, it also sets or clears the map
 * selection on the queued task. When the map selection changes, it rebuilds the timeline selection
 * from the map.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Internal.Intelligence.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


using ArcGIS.Desktop.Intelligence.Interfaces;
using static ArcGIS.Desktop.Intelligence.Configuration.Helpers.ExtensionsForModifierKeys;
using SelectionManager = ArcGIS.Desktop.Intelligence.Configuration.Helpers.SelectionManager;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models
{
 internal class TimelineSelectionManager : IDisposable
 {
  #region Private Members

  private readonly TimelineMapPaneViewModel _timelineMapPaneViewModel;

  /// <summary>
  /// Set to null while a timeline selection is in progress; the completed handler resubscribes only
  /// while it is null, which avoids a second subscription.
  /// </summary>
  private SubscriptionToken _mapSelectionChangedToken;
  private SubscriptionToken _timelineSelectionChangingEventToken;
  private SubscriptionToken _timelineSelectionChangedEventToken;
  private SubscriptionToken _timelineSelectionCompletedEventToken;

  #endregion Private Members

  #region Constructor

  /// <summary>
  /// Use Create to build one. In test mode no events are subscribed, so none of the handlers ever
  /// run.
  /// </summary>
  private TimelineSelectionManager(TimelineMapPaneViewModel timelineMapPaneVM)
  {
   this._timelineMapPaneViewModel = timelineMapPaneVM;
   if (!FrameworkApplication.TestMode)
    this.HookEvents(true);
  }

  /// <summary>
  /// Dispose and the finalizer only unsubscribe, so running both does no more than release the
  /// tokens again.
  /// </summary>
  ~TimelineSelectionManager()
  {
   this.Dispose();
  }

  public void Dispose()
  {
   this.HookEvents(false);
  }

  /// <summary>
  /// Always unsubscribes all four tokens first and stores what UnsubscribeToken returns, so calling
  /// this with true again replaces the subscriptions rather than adding to them.
  /// </summary>
  private void HookEvents(bool hook = true)
  {
   _mapSelectionChangedToken = WPFHelper.UnsubscribeToken(_mapSelectionChangedToken, MapSelectionChangedEvent.Unsubscribe);
   _timelineSelectionChangingEventToken = WPFHelper.UnsubscribeToken(_timelineSelectionChangingEventToken, GenericBaseEvent<Events.TimelineSelectionChangingEvent, Events.TimelineSelectionChangedEventArgs>.Unsubscribe);
   _timelineSelectionChangedEventToken = WPFHelper.UnsubscribeToken(_timelineSelectionChangedEventToken, GenericAsyncBaseEvent<Events.TimelineSelectionChangedEvent, Events.TimelineSelectionChangedEventArgs>.Unsubscribe);
   _timelineSelectionCompletedEventToken = WPFHelper.UnsubscribeToken(_timelineSelectionCompletedEventToken, GenericBaseEvent<Events.TimelineSelectionCompletedEvent, Events.TimelineSelectionChangedEventArgs>.Unsubscribe);
   if (!hook)
    return;

   _mapSelectionChangedToken = MapSelectionChangedEvent.Subscribe(OnMapSelectionChangedEvent);
   _timelineSelectionChangingEventToken = Events.TimelineSelectionChangingEvent.Subscribe(OnTimelineSelectionChangingEvent);
   _timelineSelectionChangedEventToken = Events.TimelineSelectionChangedEvent.Subscribe(OnTimelineSelectionChangedEvent);
   _timelineSelectionCompletedEventToken = Events.TimelineSelectionCompletedEvent.Subscribe(OnTimelineSelectionCompletedEvent);
  }

  #endregion Constructor

  private TimelineViewModel TimelineViewModel => _timelineMapPaneViewModel?.TimelineViewModel;
  private TimelineSummaryViewModel TimelineSummaryViewModel => _timelineMapPaneViewModel?.TimelineSummaryViewModel;

  #region Timeline Changed Event Handlers

  // Timeline Selection Changing event handler
  private void OnTimelineSelectionChangingEvent(Events.TimelineSelectionChangedEventArgs obj)
  {
   // Bar chart panes and events without time ranges leave the map subscription in place.
   if (_timelineMapPaneViewModel.ViewType == TimelineViewType.BarChart)
    return;
   if (obj.TimeRanges == null)
    return;
   _mapSelectionChangedToken = WPFHelper.UnsubscribeToken(_mapSelectionChangedToken, MapSelectionChangedEvent.Unsubscribe);
  }

  // Timeline Selection Completed event handler
  private void OnTimelineSelectionCompletedEvent(Events.TimelineSelectionChangedEventArgs obj)
  {
   if (_timelineMapPaneViewModel.ViewType == TimelineViewType.BarChart)
    return;
   if (obj.TimeRanges == null)
    return;
   // Resubscribes only if the changing handler dropped the token; if the map event is still
   // subscribed, this does nothing.
   _mapSelectionChangedToken ??= MapSelectionChangedEvent.Subscribe(OnMapSelectionChangedEvent);
  }

  // Timeline Selection Changed event handler
  private async Task OnTimelineSelectionChangedEvent(Events.TimelineSelectionChangedEventArgs args)
  {
   // Finds the event's map among the open map panes by URI; if none matches, the event is ignored.
   var map = ProHelper.GetMapsFromMapPanes().FirstOrDefault(m => m.URI.Equals(args.MapURI));
   if (map == null)
    return;
   if (_timelineMapPaneViewModel is null)
    return;
   // Only the pane that raised the event writes the selection to the map; other panes only update
   // their own views.
   var sender_is_me = string.Equals(args.SenderTimelineURI, _timelineMapPaneViewModel.TimelineUri);

   // Only the Timeline view type refreshes its time ranges and item selection here; other view
   // types go straight to the map step.
   if (_timelineMapPaneViewModel.ViewType == TimelineViewType.Timeline)
   {
    _timelineMapPaneViewModel.UpdateTimeRangeDictionary(args.TimeRanges, convert2GregCalAsNecessary: true, clearAndResetOriginalTimeRangeCache: true);
    TimelineViewModel?.ClearTemporalItemsSelection(false);
    TimelineViewModel?.SetSelection(args.DictionaryMapMember2OIDs.Select(kvp => new MapMemberUriOidSet(kvp.Key, kvp.Value)).ToList());
    // The summary's ranges are updated only when the event came from another pane.
    if (!sender_is_me)
     this.TimelineSummaryViewModel?.UpdateSelectedTimeRanges(args.TimeRanges);
    if (!sender_is_me)
     this.TimelineSummaryViewModel?.SetTimeRangeSelection(args.TimeRanges);
   }
   if (sender_is_me)
   {
    // A non-empty map member to OID dictionary replaces or combines the map selection, using the
    // method derived from args.Keys. An empty one clears the selection with the current keyboard
    // modifiers.
    if (args.DictionaryMapMember2OIDs.Count > 0)
    {
     await QueuedTask.Run(() =>
     {
      var selSet = ArcGIS.Desktop.Mapping.SelectionSet.FromDictionary(args.GetDictionaryWithMapMemberObjectAsKey());
      map.SetSelection(selSet, args.Keys.GetMapSelectionCombinationMethod());
     });
    }
    else
    {
     await QueuedTask.Run(() => SelectionManager.ClearSelection(new MapProxy(map), System.Windows.Input.Keyboard.Modifiers));
    }
   }

   // Runs for every view type, whoever sent the event; the filtered-by-selection views are
   // refreshed only when the selection filter is on.
   _timelineMapPaneViewModel.TriggerNotifyPropertyChangedForSelectionReadout();
   if (_timelineMapPaneViewModel.SelectionFilterEnabled)
   {
    TimelineViewModel?.UpdateFilteredBySelection();
    TimelineSummaryViewModel?.UpdateFilteredBySelection();
    await _timelineMapPaneViewModel.TriggerTimelineControlRefreshAsync();
   }
  }

  #endregion Timeline Changed Event Handlers

  #region Factory Methods

  internal static TimelineSelectionManager Create(TimelineMapPaneViewModel timelineMapPaneVM)
  {
   return new TimelineSelectionManager(timelineMapPaneVM);
  }

  #endregion Factory Methods

  #region Map Changed Event Handlers

  /// <summary>
  /// Exceptions are logged before being rethrown.
  /// </summary>
  private async void OnMapSelectionChangedEvent(MapSelectionChangedEventArgs obj)
  {
   try
   {
    if (_timelineMapPaneViewModel is null)
     return;
    // Ignores selection changes on maps other than the one this pane shows.
    if (!string.Equals(obj.Map.URI, ((TOCActiveMapViewProviderPane)_timelineMapPaneViewModel).MapURI))
     return;
    if (_timelineMapPaneViewModel.TimelineMapping is null)
     return;
    // Timeline and summary selections are cleared before each is rebuilt from the event.
    TimelineViewModel?.ClearTemporalItemsSelection(true);
    TimelineViewModel?.OnMapSelectionChangedEventImpl(obj);
    TimelineSummaryViewModel?.ClearTimeRangeSelection();
    // With no summary view model, an empty dictionary is used, so the pane's time range dictionary
    // is reset to empty.
    var origMapRange = TimelineSummaryViewModel?.OnMapSelectionChangedEventImpl(obj) ?? new Dictionary<string, HashSet<TimeRange>>();
    _timelineMapPaneViewModel.UpdateTimeRangeDictionary(new(origMapRange), convert2GregCalAsNecessary: true, clearAndResetOriginalTimeRangeCache: true);
    await (_timelineMapPaneViewModel?.TriggerTimelineControlRefreshAsync() ?? Task.CompletedTask);
   }
   catch (Exception ex)
   {
    ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
    throw;
   }
  }

  #endregion Map Changed Event Handlers
 }
}
