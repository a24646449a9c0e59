/*
 * Keeps a timeline's summary chart in step with timeline, swimlane, layer and selection-setting
 * events. When a relevant property of this timeline changes, it schedules a debounced, unawaited
 * refresh. The refresh rebuilds the summary items through TimelineService and then sets the bin
 * statistics, the chart axis bounds and the item heights. Map selections come in through
 * OnMapSelectionChangedEventImpl, which turns them into time ranges per map member URI, marks
 * matching items selected and, when the timeline honors selection, sets or clears each item's
 * Selection filter flag. The ranges stored by UpdateSelectedTimeRanges are passed to every
 * refresh, and events are hooked in the constructor and unhooked on dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Timelines.Helpers;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using TimeRange = ArcGIS.Desktop.Internal.Intelligence.Timelines.Models.TimeRange;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
  internal sealed class TimelineSummaryViewModel : TimelineViewModelBaseGenericWithDisplayControls<Timeline>
  {
    #region Private Members

    /// <summary>
    /// Tokens for the six event subscriptions made in HookEvents. Each one is passed through
    /// UnsubscribeToken and replaced by its result before any new subscription is stored in it.
    /// </summary>
    private SubscriptionToken _timelinePropertiesChangedEventToken = default!;
    private SubscriptionToken _timelineSwimlanesRemovedEventToken = default!;
    private SubscriptionToken _timelineSwimlanesAddedEventToken = default!;
    private SubscriptionToken _selectionSettingsChangedEventToken = default!;
    private SubscriptionToken _timelineLayerPropertiesChangedEventToken = default!;
    private SubscriptionToken _timelineSwimlanePropertiesChangedEventToken = default!;

    /// <summary>
    /// Bin statistics copied from result.Stats (Total, Avg, Max, Min) at the end of each
    /// RefreshTemporalItemsAsync.
    /// </summary>
    private long _totalEventCount;
    private double _averageBinCount;
    private long _maxBinCount;
    private long _minBinCount;

    /// <summary>
    /// Value-axis bounds for the summary chart; each refresh resets the minimum to 0 and sets the
    /// maximum to the rounded Stats.Max.
    /// </summary>
    private double _summaryViewMinimumValue;
    private double _summaryviewMaximumValue;

    /// <summary>
    /// Starts with both ends null and is rebuilt only when CachedMinMaxDateTime is called with
    /// rebuildChildren set to true.
    /// </summary>
    private TimeRangeNullable _cachedTimeRangeNullable = new TimeRangeNullable(null, null);

    /// <summary>
    /// Union of every selected time range across all map members; RefreshTemporalItemsAsync hands
    /// it to BuildTimelineSummaryItemsAsync.
    /// </summary>
    private readonly HashSet<TimeRange> _selectedTimeRanges = [];

    private readonly DebounceDispatcher _refreshTemporalItemsNonAwaitCallDebouncer = new DebounceDispatcher();
    /// <summary>
    /// Multicast delegate that gathers the afterwards callbacks of refresh requests until the
    /// debounced action runs and takes them.
    /// </summary>
    private Action? _refreshTemporalItemsAfterwards;

    #endregion

    #region Constructor & Dispose

    public TimelineSummaryViewModel(Timeline timeline) : base(timeline)
    {
      // Every event handler matches incoming timelines against this Id by case-insensitive URI
      // comparison.
      Id = timeline.URI;

      Model = timeline;

      CascadeRowSettings = CascadeRowSetting.Off;

      // In test mode no events are hooked, so the view model only changes through direct calls.
      if (!FrameworkApplication.TestMode)
        HookEvents(true);
    }

    protected override void Dispose(bool disposing)
    {
      // Unhooks only on an explicit dispose, never on a finalizer path.
      if (disposing)
        HookEvents(false);

      base.Dispose(disposing);
    }

    #endregion

    #region Properties

    public long TotalEventCount
    {
      get => _totalEventCount;
      private set => SetProperty(ref _totalEventCount, value);
    }

    public double AverageBinCount
    {
      get => _averageBinCount;
      private set => SetProperty(ref _averageBinCount, value);
    }

    public long MaxBinCount
    {
      get => _maxBinCount;
      private set => SetProperty(ref _maxBinCount, value);
    }

    public long MinBinCount
    {
      get => _minBinCount;
      private set => SetProperty(ref _minBinCount, value);
    }

    public double SummaryViewMinimumValue
    {
      get => _summaryViewMinimumValue;
      set => SetProperty(ref _summaryViewMinimumValue, value);
    }

    public double SummaryViewMaximumValue
    {
      get => _summaryviewMaximumValue;
      set => SetProperty(ref _summaryviewMaximumValue, value);
    }

    #endregion

    #region Reused

    /// <summary>
    /// Clears first, so a null argument leaves no selected ranges. The union across map members
    /// removes duplicates by TimeRange equality, for example {a:{r1,r2}, b:{r2,r3}} gives
    /// {r1,r2,r3}.
    /// </summary>
    internal void UpdateSelectedTimeRanges(IReadOnlyDictionary<string, HashSet<TimeRange>>? selectedTimeRanges = null)
    {
      _selectedTimeRanges.Clear();

      if (selectedTimeRanges is null)
        return;

      foreach (HashSet<TimeRange> itemRange in selectedTimeRanges.Values)
        _selectedTimeRanges.UnionWith(itemRange);
    }

    /// <summary>
    /// Without rebuildChildren this returns whatever the last build produced, which is (null, null)
    /// before any build.
    /// </summary>
    protected internal override TimeRangeNullable CachedMinMaxDateTime(bool rebuildChildren = false)
    {
      if (rebuildChildren) BuildCachedMinMaxDateTime();

      return _cachedTimeRangeNullable;
    }

    private void BuildCachedMinMaxDateTime()
    {
      DateTime? minDateTime = null, maxDateTime = null;

      TemporalItems?.ForEachEx(temporalItem =>
      {
        // Orders each item's two ends so reversed items still count. For example, a start of 10:00
        // with an end of 09:00 gives a minimum of 09:00 and a maximum of 10:00; equal ends give
        // the same value for both.
        DateTime minTemporalItemDateTime = temporalItem.ItemEndDateTime > temporalItem.ItemStartDateTime ? temporalItem.ItemStartDateTime : temporalItem.ItemEndDateTime;
        DateTime maxTemporalItemDateTime = temporalItem.ItemEndDateTime > temporalItem.ItemStartDateTime ? temporalItem.ItemEndDateTime : temporalItem.ItemStartDateTime;

        // The first item seeds both bounds, because the null checks accept any value.
        if (!minDateTime.HasValue || minDateTime > minTemporalItemDateTime)
          minDateTime = minTemporalItemDateTime;

        if (!maxDateTime.HasValue || maxDateTime < maxTemporalItemDateTime)
          maxDateTime = maxTemporalItemDateTime;
      });

      // When TemporalItems is null or empty, both ends stay null.
      _cachedTimeRangeNullable = new TimeRangeNullable(minDateTime, maxDateTime);
    }

    /// <summary>
    /// Builds the maximum height of the temporal items.
    /// </summary>
    /// <param name="rebuildChildren">if set to <c>true</c> [rebuild children].</param>
    protected internal override void BuildMaxTemporalItemHeight(bool rebuildChildren = false)
    {
      // The starting value of 87 acts as a floor: items with a smaller ViewboxHeight never lower
      // the result.
      int maxHeight = 87;
      long maxCascadeRowPositionExpanded = 0, maxCascadeRowPositionCollapsed = 0;

      TemporalItemsSnapshot?.ForEach(temporalItem =>
      {
        if (temporalItem.ViewboxHeight > maxHeight)
          maxHeight = temporalItem.ViewboxHeight;

        if (temporalItem.ExpandedCascadeRowPosition > maxCascadeRowPositionExpanded)
          maxCascadeRowPositionExpanded = temporalItem.ExpandedCascadeRowPosition;

        if (temporalItem.CollapsedCascadeRowPosition > maxCascadeRowPositionCollapsed)
          maxCascadeRowPositionCollapsed = temporalItem.CollapsedCascadeRowPosition;
      });

      MaxTemporalItemHeight = maxHeight;

      MaxCascadeRowPositionCollapsed = maxCascadeRowPositionCollapsed;
      MaxCascadeRowPositionExpanded = maxCascadeRowPositionExpanded;

      // Collapsed height by the highest row position: 0 or less gives maxHeight, 1 gives twice
      // maxHeight, and n of 2 or more gives maxHeight*(n-1). For example, with 87 and a position
      // of 4 this is 87*3 = 261.
      if (maxCascadeRowPositionCollapsed <= 0)
        MaxTemporalItemHeightCascadeCollapsed = maxHeight;
      else if (maxCascadeRowPositionCollapsed == 1)
        MaxTemporalItemHeightCascadeCollapsed = maxHeight * 2;
      else
        MaxTemporalItemHeightCascadeCollapsed = maxHeight * (maxCascadeRowPositionCollapsed - 1);

      // Expanded height uses n instead of n-1 for positions of 2 or more, so with 87 and a
      // position of 3 it is 87*3 = 261, against 174 collapsed.
      if (maxCascadeRowPositionExpanded <= 0)
        MaxTemporalItemHeightCascadeExpanded = maxHeight;
      else if (maxCascadeRowPositionExpanded == 1)
        MaxTemporalItemHeightCascadeExpanded = maxHeight * 2;
      else
        MaxTemporalItemHeightCascadeExpanded = maxHeight * maxCascadeRowPositionExpanded;
    }

    internal override void HookEvents(bool hook = true)
    {
      // The base hooks run first; afterwards all six tokens here are released whether hooking or
      // unhooking, so HookEvents(false) ends with no subscriptions.
      base.HookEvents(hook);

      //Timeline
      _timelinePropertiesChangedEventToken = _timelinePropertiesChangedEventToken.UnsubscribeToken(TimelinePropertiesChangedEvent.Unsubscribe);
      _timelineSwimlanesRemovedEventToken = _timelineSwimlanesRemovedEventToken.UnsubscribeToken(TimelineSwimlanesRemovedEvent.Unsubscribe);
      _timelineSwimlanesAddedEventToken = _timelineSwimlanesAddedEventToken.UnsubscribeToken(TimelineSwimlanesAddedEvent.Unsubscribe);

      //Map Member
      _selectionSettingsChangedEventToken = _selectionSettingsChangedEventToken.UnsubscribeToken(SelectionSettingsChangedEvents.Unsubscribe);
      _timelineLayerPropertiesChangedEventToken = _timelineLayerPropertiesChangedEventToken.UnsubscribeToken(TimelineLayerPropertiesChangedEvent.Unsubscribe);
      _timelineSwimlanePropertiesChangedEventToken = _timelineSwimlanePropertiesChangedEventToken.UnsubscribeToken(TimelineSwimlanePropertiesChangedEvent.Unsubscribe);

      // Reached only when hooking, after the old tokens are released, so a repeated
      // HookEvents(true) stores new tokens in place of the released ones.
      if (!hook) return;

      //Timeline
      _timelinePropertiesChangedEventToken = TimelinePropertiesChangedEvent.Subscribe(OnTimelinePropertiesChangedEvent, false);
      _timelineSwimlanesRemovedEventToken = TimelineSwimlanesRemovedEvent.Subscribe(OnTimelineSwimlanesRemovedEvent, false);
      _timelineSwimlanesAddedEventToken = TimelineSwimlanesAddedEvent.Subscribe(OnTimelineSwimlanesAddedEvent, false);

      //Map Member
      _selectionSettingsChangedEventToken = SelectionSettingsChangedEvents.Subscribe(OnSelectionSettingsChanged, false);
      _timelineLayerPropertiesChangedEventToken = TimelineLayerPropertiesChangedEvent.Subscribe(OnTimelineLayerPropertiesChangedEvent, false);
      _timelineSwimlanePropertiesChangedEventToken = TimelineSwimlanePropertiesChangedEvent.Subscribe(OnTimelineSwimlanePropertiesChangedEvent, false);
    }

    private void OnTimelinePropertiesChangedEvent(TimelinePropertiesChangedEventArgs obj)
    {
      var recreatedSummary = false;

      // Timelines and Properties are parallel arrays read at the same index; entries for other
      // timelines are skipped.
      for (var i = 0; i < obj.Timelines.Length; i++)
      {
        Timeline timeline = obj.Timelines[i];
        TimelineProperty property = obj.Properties[i];

        if (!string.Equals(Id, timeline.URI, StringComparison.OrdinalIgnoreCase)) continue;
        switch (property)
        {
          case TimelineProperty.None: break;
          case TimelineProperty.FilteredBy: break;
          case TimelineProperty.MapMembers: break;
          case TimelineProperty.MapMemberIds: break;
          case TimelineProperty.HonorSelection: break;
          case TimelineProperty.IsolateFeatures: break;
          case TimelineProperty.ShowCumulativeValuesOnCharts: break;
          case TimelineProperty.IsContinuous: break;
          case TimelineProperty.IsAutoPlayable: break;
          case TimelineProperty.TimePosition: break;
          case TimelineProperty.TimeInterval: break;
          case TimelineProperty.TimeIntervalUnit: break;
          case TimelineProperty.AutoPlaySecondsPerStep: break;
          case TimelineProperty.TemporalItemsType: break;
          // Only a ChartType change rebuilds the summary. Several ChartType entries in one event
          // still lead to a single refresh request, and an enum value not listed here throws.
          case TimelineProperty.ChartType:
            recreatedSummary = true; break;
          default: throw new ArgumentOutOfRangeException();
        }
      }

      if (recreatedSummary)
        RefreshTemporalItemsNonAwaitCall();
    }

    private void OnTimelineSwimlanesRemovedEvent(TimelineSwimlanesRemovedEventArgs obj)
    {
      // A null event or a null swimlane list becomes an empty list, so the handler returns without
      // refreshing.
      var removedTwo = obj?.TimelineSwimlanes?.Where(x => string.Equals(x.Timeline.URI, Id, StringComparison.OrdinalIgnoreCase)).ToList() ?? new List<TimelineSwimlane>();
      if (removedTwo.Count < 1) return;

      RefreshTemporalItemsNonAwaitCall();
    }

    private void OnTimelineSwimlanesAddedEvent(TimelineSwimlanesAddedEventArgs obj)
    {
      // Same filter as the removed handler: only swimlanes whose timeline URI matches this Id
      // trigger a refresh.
      var addedTwo = obj?.TimelineSwimlanes?.Where(x => string.Equals(x.Timeline.URI, Id, StringComparison.OrdinalIgnoreCase)).ToList() ?? new List<TimelineSwimlane>();
      if (addedTwo.Count < 1) return;

      RefreshTemporalItemsNonAwaitCall();
    }

    private void OnSelectionSettingsChanged(SelectionSettingsEventArgs args)
    {
      if (IsProjectClosing) return;
      // Only a change to SelectionOption matters; other selection-setting changes are ignored.
      if (args.PropertyName != SelectionProperty.SelectionOption) return;

      // IsLoading stays true until the debounced refresh finishes, when the callback below clears
      // it.
      IsLoading = true;

      RefreshTemporalItemsNonAwaitCall(() =>
      {
        IsLoading = false;
      });
    }

    private void OnTimelineLayerPropertiesChangedEvent(TimelineLayerPropertiesChangedEventArgs args)
    {
      if (IsProjectClosing) return;

      string id = Id;//Must be set
      if (string.IsNullOrWhiteSpace(id)) return;
      if (args == null) return;
      if (args.Timelines.Length == 0) return;

      var refresh = false;

      // Timelines, TimelineLayers and Properties are read at the same index. An entry counts only
      // if both the event's timeline and the layer's own timeline match this Id.
      for (var i = 0; i < args.Timelines.Length; i++)
      {
        Timeline timeline = args.Timelines[i];
        if (!string.Equals(id, timeline.URI, StringComparison.OrdinalIgnoreCase)) continue;

        // If TimelineLayers is null, every entry is skipped here.
        TimelineLayer? layer = args.TimelineLayers?[i];
        if (layer is null) continue;
        if (!string.Equals(id, layer.Timeline.URI, StringComparison.OrdinalIgnoreCase)) continue;

        switch (args.Properties[i])
        {
          case TimelineLayerProperty.None: break;
          case TimelineLayerProperty.Name: break;
          case TimelineLayerProperty.FilteredBy: break;
          case TimelineLayerProperty.Color: break;
          // Only SymbolColorMode and ItemFieldMappingType changes lead to a refresh; any enum
          // value not listed throws ArgumentOutOfRangeException.
          case TimelineLayerProperty.SymbolColorMode: refresh = true; break;
          case TimelineLayerProperty.NumberOfFeatures: break;
          case TimelineLayerProperty.LastTimeAndCountFeature: break;
          case TimelineLayerProperty.TotalTimeSpanString: break;
          case TimelineLayerProperty.TotalTimeInMs: break;
          case TimelineLayerProperty.TotalMaxTotalCount: break;
          case TimelineLayerProperty.StartTime: break;
          case TimelineLayerProperty.EndTime: break;
          case TimelineLayerProperty.MinTotalCount: break;
          case TimelineLayerProperty.AverageTotalCount: break;
          case TimelineLayerProperty.ItemFieldMappingType: refresh = true; break;
          case TimelineLayerProperty.ItemFieldMapping: break;
          case TimelineLayerProperty.MaxTemporalItemCount: break;
          default: throw new ArgumentOutOfRangeException();
        }
      }

      if (refresh)
        RefreshTemporalItemsNonAwaitCall();
    }

    private void OnTimelineSwimlanePropertiesChangedEvent(TimelineSwimlanePropertiesChangedEventArgs args)
    {
      if (IsProjectClosing) return;

      var id = Id;//Must be set
      if (string.IsNullOrWhiteSpace(id)) return;
      if (args == null) return;
      if (args.Timelines.Length == 0) return;

      var refresh = false;

      // The same index matching is used as in the layer handler, but against TimelineSwimlanes.
      for (var i = 0; i < args.Timelines.Length; i++)
      {
        Timeline timeline = args.Timelines[i];
        if (!string.Equals(id, timeline.URI, StringComparison.OrdinalIgnoreCase)) continue;

        TimelineSwimlane? swimlane = args.TimelineSwimlanes?[i];
        if (swimlane is null) continue;
        if (!string.Equals(id, swimlane.Timeline.URI, StringComparison.OrdinalIgnoreCase)) continue;

        switch (args.Properties[i])
        {
          case TimelineSwimlaneProperty.None: break;
          // Only SymbolColorMode and IsSelected changes on a matching swimlane lead to a refresh.
          case TimelineSwimlaneProperty.SymbolColorMode: refresh = true; break;
          case TimelineSwimlaneProperty.MapMemberId: break;
          case TimelineSwimlaneProperty.MapMemberName: break;
          case TimelineSwimlaneProperty.MapMemberFieldName: break;
          case TimelineSwimlaneProperty.NumberOfFeatures: break;
          case TimelineSwimlaneProperty.MinTotalCount: break;
          case TimelineSwimlaneProperty.LastTimeAndCountFeature: break;
          case TimelineSwimlaneProperty.TotalTimeSpanString: break;
          case TimelineSwimlaneProperty.TotalTimeInMs: break;
          case TimelineSwimlaneProperty.TotalMaxTotalCount: break;
          case TimelineSwimlaneProperty.StartTime: break;
          case TimelineSwimlaneProperty.EndTime: break;
          case TimelineSwimlaneProperty.AverageTotalCount: break;
          case TimelineSwimlaneProperty.MinimumValue: break;
          case TimelineSwimlaneProperty.MaximumValue: break;
          case TimelineSwimlaneProperty.IsProportionallyCalculated: break;
          case TimelineSwimlaneProperty.IsSelected: refresh = true; break;
          default: throw new ArgumentOutOfRangeException();
        }
      }

      if (refresh)
        RefreshTemporalItemsNonAwaitCall();
    }

    /// <summary>
    /// Debounces a refresh of the temporal items and runs it without awaiting.
    /// </summary>
    /// <param name="afterwards">Optional action to run once the refresh has completed.</param>
    private void RefreshTemporalItemsNonAwaitCall(Action? afterwards = null)
    {
      // Bursts of change events arrive together, so requests within the 500 ms delay are meant to
      // end in one refresh. ApplicationIdle priority lets pending UI work run first. The refresh
      // is not awaited; use afterwards for any follow-up, such as clearing IsLoading. The
      // afterwards of every request in a burst are kept and run after that one refresh.
      _refreshTemporalItemsAfterwards += afterwards;
      // disp is null and the delay is 500; the action reads the gathered callbacks only when it
      // finally runs.
      _refreshTemporalItemsNonAwaitCallDebouncer.Debounce(disp: null, priority: DispatcherPriority.ApplicationIdle, delay: 500,
        action: () =>
        {
          // Taking the chain and clearing the field before starting means requests that arrive
          // while this refresh runs build a new chain for the next refresh. pendingAfterwards is
          // null when no request passed a callback.
          var pendingAfterwards = _refreshTemporalItemsAfterwards;
          _refreshTemporalItemsAfterwards = null;
          ProHelper.NonAwaitCall(RefreshTemporalItemsAsync(), pendingAfterwards);
        });
    }

    internal async Task RefreshTemporalItemsAsync()
    {
      // The build uses the stored _selectedTimeRanges and cannot be cancelled.
      SummaryTemporalItemsResult result = await TimelineService.BuildTimelineSummaryItemsAsync(Model, _selectedTimeRanges, CancelableProgressor.None);

      TemporalItems.AddEx(result.SummaryCollection, true);

      TotalEventCount = result.Stats.Total;
      MinBinCount = result.Stats.Min;
      MaxBinCount = result.Stats.Max;
      AverageBinCount = result.Stats.Avg;

      // A single rounded value drives both MaxTemporalItemCount, truncated to int, and the axis
      // maximum, so the two stay consistent.
      var rounded = ((double)result.Stats.Max).GetNiceNumber(false);

      MaxTemporalItemCount = (int)rounded;

      // The axis always starts at zero, whatever Stats.Min is.
      SummaryViewMinimumValue = 0;
      SummaryViewMaximumValue = rounded;

      // Heights are rebuilt last, after the new items are in TemporalItems.
      BuildMaxTemporalItemHeight();
    }

    internal async Task ClearFilteredByAsync(TimelineFilteredByEnum filteredByEnum)
    {
      // Awaiting the refresh first means the count update sees the rebuilt items.
      await RefreshTemporalItemsAsync();
      UpdateFilteredTemporalItemsCount();
    }

    internal void UpdateFilteredBySelection()
    {
      // The refresh is debounced and not awaited, so the count update below runs at once against
      // the current items.
      RefreshTemporalItemsNonAwaitCall();
      UpdateFilteredTemporalItemsCount();
    }

    internal void SyncTimeFilterWithMapView(MapView? mapView)
    {
      // Returns when there is no map view or it has no time at all; a TimeRange with both ends
      // null is handled below.
      if (mapView?.Time is null) return;
      // There is no time set on the map view, so clear the filter
      ArcGIS.Desktop.Mapping.TimeRange time = mapView.Time;
      // With both ends null, only the Time filter flag on the snapshot is cleared and no refresh
      // is scheduled; any set end schedules a refresh.
      if (time?.Start is null && time?.End is null)
        TemporalItemsSnapshot.ClearFilteredBy(TimelineFilteredByEnum.Time);
      else 
        RefreshTemporalItemsNonAwaitCall();

      UpdateFilteredTemporalItemsCount();
    }

    internal void SyncTimeFilter()
    {
      // There is time to filter, apply filter to summary and bookmark views
      RefreshTemporalItemsNonAwaitCall();
      UpdateFilteredTemporalItemsCount();
    }

    internal void SyncFilterByExtent(MapView? mapView)
    {
      // Returns when FromMapView yields null for this map view.
      if (MapViewInternal.FromMapView(mapView) is null) return;

      // Only a view of the same map as this timeline (case-insensitive URI) triggers a refresh.
      if (!mapView.Map.URI.Equals(Model.Map.URI, StringComparison.OrdinalIgnoreCase)) return;

      RefreshTemporalItemsNonAwaitCall();
      UpdateFilteredTemporalItemsCount();
    }

    internal async Task SyncFilterByRangeAsync(MapView? mapView)
    {
      if (mapView is null) return;

      double? max = mapView.Range?.Max;
      double? min = mapView.Range?.Min;
      // When neither end of the range is set, the Range filter flag is cleared and the method
      // returns without a refresh or a count update.
      if (!min.HasValue && !max.HasValue)
      {
        TemporalItemsSnapshot.ClearFilteredBy(TimelineFilteredByEnum.Range);
        return;
      }

      await RefreshTemporalItemsAsync();

      UpdateFilteredTemporalItemsCount();
    }

    /// <summary>
    /// Applies the map selection to the summary items; this does not change anything with DisplayControls.
    /// </summary>
    /// <param name="obj"></param>
    internal IReadOnlyDictionary<string, HashSet<TimeRange>> OnMapSelectionChangedEventImpl(MapSelectionChangedEventArgs obj)
    {
      // The empty dictionaries returned here and below are new instances, so callers can hold on
      // to them.
      if (Model == null)
        return new Dictionary<string, HashSet<TimeRange>>();

      //null selection is different than no features in selection set
      if (!string.Equals(obj?.Map?.URI, Model.Map?.URI, StringComparison.OrdinalIgnoreCase)
        || obj?.Selection == null)
        return new Dictionary<string, HashSet<TimeRange>>();

      // The ranges are marked on the items first. The filtered-by-selection refresh follows only
      // when the timeline honors selection.
      IReadOnlyDictionary<string, HashSet<TimeRange>>? dictionary = SetTimeRangeSelection(obj.Selection);

      if (Model.HonorSelection)
        UpdateFilteredBySelection();

      return dictionary;
    }

    internal IReadOnlyDictionary<string, HashSet<TimeRange>> SetTimeRangeSelection(SelectionSet? mapSelectionSet)
    {
      // Each early return yields an empty dictionary: no selection set, no map members, no summary
      // items, or no matching ranges.
      if (mapSelectionSet is null)
        return new Dictionary<string, HashSet<TimeRange>>();

      IReadOnlyList<string> mapMemberUris = Model.GetMapMemberURIs();
      if (mapMemberUris.Count == 0)
        return new Dictionary<string, HashSet<TimeRange>>();

      List<SummaryTemporalItem> temporalItems = TemporalItemsSnapshotOfType<SummaryTemporalItem>();
      if (temporalItems.Count == 0)
        return new Dictionary<string, HashSet<TimeRange>>();

      // A null result from GetTimeRanges is treated like an empty one.
      Dictionary<string, HashSet<TimeRange>>? temporalItemForMapMemberUri = mapSelectionSet.GetTimeRanges(temporalItems, mapMemberUris) ?? new Dictionary<string, HashSet<TimeRange>>();

      if (temporalItemForMapMemberUri.Count == 0)
        return new Dictionary<string, HashSet<TimeRange>>();

      // Passes on to the dictionary overload, which marks the items and returns that same
      // dictionary.
      return SetTimeRangeSelection(temporalItemForMapMemberUri);
    }

    /// <summary>
    /// Marks the summary temporal items that fall in the selected time ranges.
    /// </summary>
    /// <param name="selectedSummaryTemporalItemsByMapMemberUri"></param>
    /// <returns></returns>
    internal IReadOnlyDictionary<string, HashSet<TimeRange>> SetTimeRangeSelection(Dictionary<string, HashSet<TimeRange>> selectedSummaryTemporalItemsByMapMemberUri)
    {
      if (selectedSummaryTemporalItemsByMapMemberUri is null)
        return new Dictionary<string, HashSet<TimeRange>>();

      if (Model.GetMapMemberURIs().Count == 0)
        return new Dictionary<string, HashSet<TimeRange>>();

      List<SummaryTemporalItem> temporalItems = TemporalItemsSnapshotOfType<SummaryTemporalItem>();
      if (temporalItems.Count == 0)
        return new Dictionary<string, HashSet<TimeRange>>();

      // An empty selection only resets IsSelected; the Selection filter flags stay as they are,
      // unlike in ClearTimeRangeSelection.
      if (selectedSummaryTemporalItemsByMapMemberUri.Count == 0)
      {
        Parallel.ForEach(temporalItems, temporalItem =>
        {
          temporalItem.IsSelected = false;
        });

        return new Dictionary<string, HashSet<TimeRange>>();
      }

      // Read once before the parallel loop, so every item is judged by the same value.
      var honorSelection = Model.HonorSelection;

      // Each item is touched by exactly one iteration. When selection is honored, a selected item
      // loses the Selection filter flag and an unselected one gains it.
      Parallel.ForEach(temporalItems, temporalItem =>
      {
        if (temporalItem is null)
          return;

        temporalItem.SetSelected(selectedSummaryTemporalItemsByMapMemberUri, true, true);

        if (honorSelection)
          temporalItem.IsFilteredBy = temporalItem.IsSelected
            ? temporalItem.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Selection)
            : temporalItem.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Selection);
      });

      // Returns the caller's dictionary itself, not a copy.
      return selectedSummaryTemporalItemsByMapMemberUri;
    }

    internal void ClearTimeRangeSelection()
    {
      // Clears the stored ranges and resets IsSelected and the Selection flag on every summary
      // item. It schedules no refresh, so the next refresh runs without selected ranges.
      _selectedTimeRanges.Clear();

      Parallel.ForEach(TemporalItemsSnapshotOfType<SummaryTemporalItem>(), temporalItem =>
      {
        temporalItem.IsSelected = false;
        temporalItem.IsFilteredBy = temporalItem.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Selection);
      });
    }

    #endregion
  }
}
