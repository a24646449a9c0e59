/*
 * Keeps one timeline swimlane's view model in step with its model and with the app-wide timeline
 * events, holding one child view model per layer in TimelineLayers. The constructor copies the
 * model's state, builds the layer view models, subscribes to the swimlane and layer events outside
 * test mode, and exposes a filtered Children view. Each event handler moves onto the UI thread and
 * keeps only the changes for this timeline and swimlane. It then adds, removes or reorders layer
 * view models and, without awaiting, fetches temporal items from TimelineService to hand back to
 * the layers. AddTimelineLayer and RemoveTimelineLayer keep the base TemporalItems collection
 * matched to each layer's own items, and heights and cascade settings are rebuilt from the layers
 * after refreshes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Timelineing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
  /// <summary>
  /// Derives its date range, row heights and selection totals from its child layer view models
  /// rather than from its own temporal items.
  /// </summary>
  internal sealed class TimelineSwimlaneViewModel
       : TimelineViewModelBaseGeneric<TimelineSwimlane>
  {
    /// <summary>
    /// HookEvents passes each token through UnsubscribeToken before it subscribes again. The tokens
    /// stay null in test mode because the constructor never hooks there.
    /// </summary>
    private SubscriptionToken _timelineSwimlanePropertiesChangedEventToken = null;
    private SubscriptionToken _timelineLayersRemovedEventToken = null;
    private SubscriptionToken _timelineLayersReplaceEventToken = null;
    private SubscriptionToken _timelineLayersReorderedEventToken = null;
    private SubscriptionToken _timelineLayersAddedEventToken = null;
    /// <summary>
    /// Copied from the swimlane model when a styling property changes.
    /// ReApplyTimespanSymbologyStyle reads it to choose between overwriting layer styles with the
    /// swimlane defaults and keeping each layer's current style state.
    /// </summary>
    internal bool DoUndo = false;
    internal TimelineSwimlaneViewModel(TimelineSwimlane swimlane) : base(swimlane)
    {
      DoUndo = false;
      Id = swimlane.Id;
      Name = swimlane.Alias;
      IsVisible = swimlane.IsVisible;
      IsExpanded = swimlane.IsExpanded;
      IsSwimlaneExpanded = swimlane.IsSwimlaneExpanded;
      UpdateCascadeRowSettings();
      // Layers are built before Children is created, so the default view wraps a collection that
      // is already populated.
      AddTimelineLayers(swimlane.TimelineLayers);
      // In test mode nothing subscribes to the event bus, so this view model changes only through
      // direct calls.
      if (!FrameworkApplication.TestMode)
      {
        HookEvents(true);
      }

      // GetDefaultView returns the shared default view of TimelineLayers, so any binding that uses
      // that default view also gets this filter.
      Children = CollectionViewSource.GetDefaultView(TimelineLayers);
      Children.Filter = FilterTimelineLayers;
    }

    /// <summary>
    /// Events are unhooked before the layers are torn down, so no handler runs against layers that
    /// are being disposed. After the field is nulled, a later read of TimelineLayers lazily creates
    /// a new empty collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      { //Only let go of this stuff when actually disposing
        HookEvents(false);
        RemoveAllTimelineLayers();
        _timelineLayers = null;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The setting is None unless the view type is CascadeLanes, in which case it follows
    /// IsExpanded. For example, CascadeLanes with IsExpanded false gives Collapsed.
    /// </summary>
    private void UpdateCascadeRowSettings()
    {
      CascadeRowSettings = TimelineLaneViewType == TimelineLaneViewType.CascadeLanes
            ? IsExpanded ? CascadeRowSetting.Expanded : CascadeRowSetting.Collapsed
            : CascadeRowSetting.None;
    }

    /// <summary>
    /// This is null when the model or its timeline is missing, and the swimlane-properties handler
    /// then ignores every broadcast.
    /// </summary>
    internal string TimelineUri => Model?.Timeline?.URI;
    private bool _isVisible = true;
    public bool IsVisible
    {
      get => _isVisible;
      set => SetProperty(ref _isVisible, value);
    }

    private bool _isExpanded;
    public bool IsExpanded
    {
      get => _isExpanded;
      set
      {
        // Cascade settings are recomputed on every assignment, even when the value has not
        // changed.
        SetProperty(ref _isExpanded, value);
        UpdateCascadeRowSettings();
      }
    }

    private bool _isSwimlaneExpanded;
    public bool IsSwimlaneExpanded
    {
      get => _isSwimlaneExpanded;
      set => SetProperty(ref _isSwimlaneExpanded, value);
    }

    /// <summary>
    /// Falls back to the enum's default value when the model or its drawing info is missing.
    /// </summary>
    public TimelineLaneViewType TimelineLaneViewType => Model?.DrawingInfo?.ViewType ?? default;
    private ThreadSafeObservableCollection<TimelineLayerViewModel> _timelineLayers;
    /// <summary>
    /// Created on first read and re-created the same way after Dispose clears the field.
    /// </summary>
    public ThreadSafeObservableCollection<TimelineLayerViewModel> TimelineLayers => _timelineLayers ?? (_timelineLayers = new ThreadSafeObservableCollection<TimelineLayerViewModel>());
    /// <summary>
    /// Returns the first layer whose type is LeftoverLane, or null if there is none.
    /// </summary>
    public TimelineLayerViewModel LeftoverLane => TimelineLayers.WhereEx(x => x.Model.LayerType == TimelineLayerType.LeftoverLane).FirstOrDefault();
    public ICollectionView Children { get; }

    public static bool IsTreeViewSelectable => false;
    /// <summary>
    /// The leftover lane stays in TimelineLayers but never appears in Children. Other layers appear
    /// only while visible, and objects that are not layer view models are rejected.
    /// </summary>
    private static bool FilterTimelineLayers(object obj)
    {
      if (obj is TimelineLayerViewModel item)
      {
        if (item.Model.LayerType == TimelineLayerType.LeftoverLane)
          return false;

        return item.IsVisible;
      }
      return false;
    }

    /// <summary>
    /// Takes the smallest start and the largest end over all layers. For example, layer ranges
    /// [5,9] and [2,7] give [2,9]. With no layers, both bounds stay null.
    /// </summary>
    protected internal override TimeRangeNullable CachedMinMaxDateTime(bool rebuildChildren = false)
    {
      DateTime? minDateTime = null;
      DateTime? maxDateTime = null;
      TimelineLayers?.ForEachEx(ds =>
      {
        var (start, end) = ds.CachedMinMaxDateTime(rebuildChildren);
        if (minDateTime == null || minDateTime > start)
          minDateTime = start;
        if (maxDateTime == null || maxDateTime < end)
          maxDateTime = end;
      });

      return new TimeRangeNullable(minDateTime, maxDateTime);
    }

    protected internal override void BuildMaxTemporalItemHeight(bool rebuildChildren = false)
    {
      // 45 is a floor: if the layer heights are 30 and 60 the result is 60, and if they are 30 and
      // 40 it is 45. The collapsed cascade height shares this floor, while row positions start at
      // 0.
      int maxHeight = 45;
      long maxCascadeRowPositionCollapsed = 0;
      long maxCascadeRowPositionExpanded = 0;
      long maxTemporalItemHeightCascadeCollapsed = maxHeight;
      long maxTemporalItemHeightCascadeExpanded = maxHeight;
      TimelineLayers?.ForEachEx(timelineLayer =>
      {
        // When rebuildChildren is true, each layer recomputes its own values before they are read.
        // Otherwise the layers' cached values are used as they stand.
        if (rebuildChildren)
          timelineLayer.BuildMaxTemporalItemHeight(rebuildChildren);

        if (timelineLayer.MaxTemporalItemHeight > maxHeight)
          maxHeight = timelineLayer.MaxTemporalItemHeight;

        if (timelineLayer.MaxCascadeRowPositionCollapsed > maxCascadeRowPositionCollapsed)
          maxCascadeRowPositionCollapsed = timelineLayer.MaxCascadeRowPositionCollapsed;

        if (timelineLayer.MaxTemporalItemHeightCascadeCollapsed > maxTemporalItemHeightCascadeCollapsed)
          maxTemporalItemHeightCascadeCollapsed = timelineLayer.MaxTemporalItemHeightCascadeCollapsed;

        // Only capture the expanded height from the layer that owns it ([LeftoverLane]).
        if (timelineLayer.Model.LayerType == TimelineLayerType.LeftoverLane)
        {
          // If no leftover lane exists, the expanded values stay at 0 and 45. If several exist,
          // the last one enumerated wins.
          maxCascadeRowPositionExpanded = timelineLayer.MaxCascadeRowPositionExpanded;
          maxTemporalItemHeightCascadeExpanded = timelineLayer.MaxTemporalItemHeightCascadeExpanded;
        }
      });

      MaxTemporalItemHeight = maxHeight;
      MaxCascadeRowPositionCollapsed = maxCascadeRowPositionCollapsed;
      MaxTemporalItemHeightCascadeCollapsed = maxTemporalItemHeightCascadeCollapsed;
      MaxCascadeRowPositionExpanded = maxCascadeRowPositionExpanded;
      MaxTemporalItemHeightCascadeExpanded = maxTemporalItemHeightCascadeExpanded;

      // Cascade settings are recomputed here because a height rebuild can follow a change in view
      // type.
      UpdateCascadeRowSettings();
    }

    /// <summary>
    /// False when no layer reports a selection.
    /// </summary>
    internal override bool TimelineHasSelection => TimelineLayers?.AnyEx(x => x.TimelineHasSelection) ?? false;

    public override int SelectionItemCount
    {
      get
      {
        // Skips the sum when no layer has a selection. Otherwise the layer counts are added up, so
        // layers with 2 and 3 selected items give 5.
        if (!TimelineHasSelection)
          return 0;

        var selectionCount = 0;
        TimelineLayers.ForEachEx(x => selectionCount += x.SelectionItemCount);

        return selectionCount;
      }
    }

    internal override void HookEvents(bool hook = true)
    {
      // The base class is hooked or unhooked first. Every subscription below is then cleared
      // before any new one is made, so calling with true twice leaves one subscription per event.
      base.HookEvents(hook);
      _timelineSwimlanePropertiesChangedEventToken = _timelineSwimlanePropertiesChangedEventToken.UnsubscribeToken(TimelineSwimlanePropertiesChangedEvent.Unsubscribe);
      _timelineLayersRemovedEventToken = _timelineLayersRemovedEventToken.UnsubscribeToken(TimelineLayersRemovedEvent.Unsubscribe);
      _timelineLayersReplaceEventToken = _timelineLayersReplaceEventToken.UnsubscribeToken(TimelineLayersReplaceEvent.Unsubscribe);
      _timelineLayersReorderedEventToken = _timelineLayersReorderedEventToken.UnsubscribeToken(TimelineLayersReorderedEvent.Unsubscribe);
      _timelineLayersAddedEventToken = _timelineLayersAddedEventToken.UnsubscribeToken(TimelineLayersAddedEvent.Unsubscribe);

      if (TimelineLayers != null)
      {
        TimelineLayers.CollectionChanged -= TimelineLayers_OnCollectionChanged;
      }

      // With hook false the method only unsubscribes, which is how Dispose releases the bus.
      if (!hook)
        return;

      _timelineSwimlanePropertiesChangedEventToken = TimelineSwimlanePropertiesChangedEvent.Subscribe(OnTimelineSwimlanePropertiesChangedEvent);
      _timelineLayersRemovedEventToken = TimelineLayersRemovedEvent.Subscribe(OnTimelineLayersRemovedEvent);
      _timelineLayersReplaceEventToken = TimelineLayersReplaceEvent.Subscribe(OnTimelineLayerReplaceEvent);
      _timelineLayersReorderedEventToken = TimelineLayersReorderedEvent.Subscribe(OnTimelineLayersReorderedEvent);
      _timelineLayersAddedEventToken = TimelineLayersAddedEvent.Subscribe(OnTimelineLayersAddedEvent);
    }

    /// <summary>
    /// Timelines, TimelineSwimlanes and Properties are read in parallel by index, so entry i
    /// describes one change. An entry applies here only when both the timeline URI and the swimlane
    /// Id match.
    /// </summary>
    internal void OnTimelineSwimlanePropertiesChangedEvent(TimelineSwimlanePropertiesChangedEventArgs args)
    {
      if (string.IsNullOrWhiteSpace(TimelineUri))
        return;
      if (args == null)
        return;
      if (args.Timelines.Length == 0)
        return;

      // This list persists across entries. For example, a Height entry followed by an Alias entry
      // for this lane starts two refreshes, and the second uses fullRefresh false because
      // layerStylingAffected is reset for each entry.
      var layerIdsToRefresh = new List<string>();
      for (int i = 0; i < args.Timelines.Length; i++)
      {
        var t = args.Timelines[i];
        // Matching TimelineUri filters broadcasts to arrive at this particular map/timeline VM.
        if (string.Equals(TimelineUri, t.URI, StringComparison.OrdinalIgnoreCase))
        {
          var swimlane = args.TimelineSwimlanes?[i];
          // Matching swimlane Id filters broadcasts down to only this VM's own swimlane.
          if (swimlane != null && string.Equals(Id, swimlane.Id, StringComparison.OrdinalIgnoreCase))
          {
            bool layerStylingAffected = false;
            // Any TimelineSwimlaneProperty value not listed here throws, so new enum members must
            // be added to this switch.
            switch (args.Properties[i])
            {
              case TimelineSwimlaneProperty.Level:
                UpdateCascadeRowSettings();
                break;
              case TimelineSwimlaneProperty.Height:
              case TimelineSwimlaneProperty.Gap:
                layerIdsToRefresh.Add(swimlane.Id);
                // Height and Gap refresh with fullRefresh set, while a DataSource change refreshes
                // without it.
                layerStylingAffected = true;
                break;
              case TimelineSwimlaneProperty.DataSource:
                layerIdsToRefresh.Add(swimlane.Id);
                break;
              case TimelineSwimlaneProperty.Alias:
                Name = swimlane.Alias;
                break;
              case TimelineSwimlaneProperty.IsVisible:
                IsVisible = swimlane.IsVisible;
                break;
              case TimelineSwimlaneProperty.IsExpanded:
                IsExpanded = swimlane.IsExpanded;
                break;
              case TimelineSwimlaneProperty.IsSwimlaneExpanded:
                IsSwimlaneExpanded = swimlane.IsSwimlaneExpanded;
                break;
              case TimelineSwimlaneProperty.Styling:
              case TimelineSwimlaneProperty.Color:
              case TimelineSwimlaneProperty.Outline:
              case TimelineSwimlaneProperty.Opacity:
              case TimelineSwimlaneProperty.Edges:
              case TimelineSwimlaneProperty.TimelineSwimlaneStylingField:
              case TimelineSwimlaneProperty.ColorizeTemporalItemsBy:

                // NOTE: DoUndo is a shadow copy since DrawingInfo and DoUndo are not sent in the properties.
                DoUndo = swimlane.doUndo;

                // Re-evaluate timespan styling without a GUI refresh.
                ReApplyTimespanSymbologyStyle();
                break;
              case TimelineSwimlaneProperty.MaxHeightCascadeCollapsed:
              case TimelineSwimlaneProperty.MaxHeightCascadeExpanded:
              case TimelineSwimlaneProperty.TimelineLayers:
                break; // not needed
              default:
                throw new ArgumentOutOfRangeException();
            }

            if (layerIdsToRefresh.Contains(Id))
            {
              // Not awaited. Every layer is refreshed, not only the leftover lane, and the heights
              // are rebuilt afterwards.
              ProHelper.NonAwaitCall(RefreshTemporalItemsAsync(false, layerStylingAffected));
            }
          }
        }
      }
    }

    internal void OnTimelineLayersRemovedEvent(TimelineLayersRemovedEventArgs args)
    {
      // Re-invokes itself on the UI thread, so the body below always runs on that thread.
      if (!Utilities.IsOnUIThread)
      {
        Utilities.RunOnUIThread(() => OnTimelineLayersRemovedEvent(args));
        return;
      }
      // Filter out only for this map/timeline/swimlane
      List<TimelineLayer> timelineLayers = args?.TimelineLayers?.Where(x => string.Equals(x.Swimlane.Id, Id, StringComparison.OrdinalIgnoreCase)).ToList() ?? new List<TimelineLayer>();
      // Null args, a null layer list or no layers for this swimlane leave the list empty and do
      // nothing. Otherwise the whole swimlane's items are fetched again after the removal.
      if (timelineLayers.Count > 0)
      {
        RemoveTimelineLayers(timelineLayers);
        ProHelper.NonAwaitCall(async () =>
        {
          await RefreshTemporalItemsAsync();
        });
      }
    }

    internal void OnTimelineLayerReplaceEvent(TimelineLayersReplaceEventArgs args)
    {
      // Reports on deltas of swimlanes with removed/reordered/added layers,
      // so we need to surgically update the TimelineLayers to effect swimlane changes, and then refresh items afterwards.
      if (!Utilities.IsOnUIThread)
      {
        Utilities.RunOnUIThread(() => OnTimelineLayerReplaceEvent(args));
        return;
      }

      // Null args also return here, so only replace events that did not come from a swimlane event
      // are handled.
      if (args?.FromSwimlaneEvent ?? true)
        return; // processed by swimlane events (for non-leftover lanes)

      if (!args.TimelineLayers.Any(x => string.Equals(x.Swimlane.Id, Id, StringComparison.OrdinalIgnoreCase)))
        return;

      // Diffs the current layer Ids against the incoming ones for this swimlane. For example,
      // current {L, A, B} and incoming {L, B, C} give C to add, L and B as existing affected, and
      // A to remove.
      var currentLayerIds = new HashSet<string>(TimelineLayers.Select(x => x.Id));
      var incomingLayers = args.TimelineLayers
        .Where(x => string.Equals(x.Swimlane.Id, Id, StringComparison.OrdinalIgnoreCase))
        .ToList();
      var incomingLayerIds = new HashSet<string>(incomingLayers.Select(x => x.Id));

      // New layers to create
      var layersToAdd = incomingLayers
        .Where(x => !currentLayerIds.Contains(x.Id))
        .ToList();

      // Existing VMs whose layer is present in the replaced set: refreshed against the fetched temporal items.
      var existingAffected = TimelineLayers
        .Where(x => incomingLayerIds.Contains(x.Id))
        .ToList();

      // VMs whose layer was removed by this replace.
      var layersToRemove = TimelineLayers
        .Select(l => l.Model)
        .Where(x => !incomingLayerIds.Contains(x.Id))
        .ToList();

      if (layersToAdd.Count == 0 && existingAffected.Count == 0 && layersToRemove.Count == 0)
        return;

      // The leftover lane is looked up before any removal.
      var leftoverLayerViewModel = TimelineLayers.FirstOrDefaultEx(x => x.Model.LayerType == TimelineLayerType.LeftoverLane);
      if (leftoverLayerViewModel == null)
        return; // defensive; swimlane always has a leftover lane

      // Dispose removed VMs.
      if (layersToRemove.Count > 0)
        RemoveTimelineLayers(layersToRemove);

      // The leftover view model always heads the list of view models to refresh. The Id list holds
      // only the added and the existing affected layers.
      var addAndUpdateVms = new List<TimelineLayerViewModel>(new[] { leftoverLayerViewModel });
      var addAndUpdateIds = new List<string>();
      if (layersToAdd.Count > 0)
      {
        addAndUpdateVms.AddRange(AddTimelineLayers(layersToAdd));
        addAndUpdateIds.AddRange(layersToAdd.ConvertAll(x => x.Id));
      }
      if (existingAffected.Count > 0)
      {
        addAndUpdateVms.AddRange(existingAffected);
        addAndUpdateIds.AddRange(existingAffected.ConvertAll(x => x.Id));
      }

      ProHelper.NonAwaitCall(async () =>
      {
        // Items are fetched by layer Id. A null result leaves every listed view model as it was.
        var temporalItems = await GetLayersTemporalItemsAsync(addAndUpdateIds);
        if (temporalItems == null)
          return;

        foreach (var tlvm in addAndUpdateVms)
          tlvm.RefreshTemporalItems(temporalItems);
      });
    }

    private void OnTimelineLayersReorderedEvent(TimelineLayersReorderedEventArgs args)
    {
      // If ordering of layers in the swimlane changes, we need to surgically update the UI, and then refresh items afterwards.
      if (!Utilities.IsOnUIThread)
      {
        Utilities.RunOnUIThread(() => OnTimelineLayersReorderedEvent(args));
        return;
      }

      // args.TimelineSwimlane is the new (updated) list, not the original
      // so if our lane is present, layer ordering has changed somewhere.
      if (!string.Equals(Id, args.TimelineSwimlane.Id, StringComparison.OrdinalIgnoreCase))
        return;

      // Make sure we have a full set of objects.
      if (Model.TimelineLayers.Count != TimelineLayers.Count)
        return;

      // Every incoming Id must already be in TimelineLayers, because the dictionary indexer in
      // ReOrderTimelineLayers throws KeyNotFoundException for an unknown Id.
      ReOrderTimelineLayers(args.TimelineSwimlane.TimelineLayers.ToList());
      ProHelper.NonAwaitCall(async () =>
      {
        await RefreshTemporalItemsAsync();
      });
    }

    internal void OnTimelineLayersAddedEvent(TimelineLayersAddedEventArgs args)
    {
      if (!Utilities.IsOnUIThread)
      {
        Utilities.RunOnUIThread(() => OnTimelineLayersAddedEvent(args));
        return;
      }
      // Null args return here, and so do events raised from a swimlane event.
      if (args?.FromSwimlaneEvent ?? true)
        return; // processed by swimlane events (for non-leftover lanes)

      // Filter out for this map/timeline/swimlane
      List<TimelineLayer> timelineLayers = args?.TimelineLayers?
        .Where(x => string.Equals(x.Swimlane.Id, Id, StringComparison.OrdinalIgnoreCase))
        .ToList() ?? new List<TimelineLayer>();
      if (timelineLayers.Count > 0)
      {
        // We add the sent set but we refresh the leftover lane too.
        var leftoverLayerViewModel = TimelineLayers.FirstOrDefaultEx(x => x.Model.LayerType == TimelineLayerType.LeftoverLane);
        if (leftoverLayerViewModel == null)
          return; // defensive, all swimlanes have a leftover lane
        // AddTimelineLayers returns the existing view model for an Id that is already present, so
        // a repeated add refreshes that view model instead of creating another.
        var vms = AddTimelineLayers(timelineLayers);
        vms.Add(leftoverLayerViewModel);
        var layerIds = timelineLayers.ConvertAll(l => l.Id);
        layerIds.Add(leftoverLayerViewModel.Id);

        ProHelper.NonAwaitCall(async () =>
        {
          var temporalItems = await GetLayersTemporalItemsAsync(layerIds);
          if (temporalItems == null)
            return;

          foreach (var tlvm in vms)
            tlvm.RefreshTemporalItems(temporalItems);

          // Heights are rebuilt from the layers' cached values once the new items are in place.
          BuildMaxTemporalItemHeight(false);
        });
      }
    }

    internal void ReApplyTimespanSymbologyStyle()
    {
      // The swimlane's drawing info supplies a single snapshot, which is shared by every layer in
      // this pass.
      var swimlaneTimespanSymbology = Model.DrawingInfo.GetTimespanSymbologySnapshot();

      // Ensure the top level Temporal Items use the Swimlane style (not the Leftover child style).
      List<TimespanStylePair> swimlaneDefaultStyles = TimespanStyle.BuildTimespanStylePairFromTimelineTimespanSymbology(swimlaneTimespanSymbology, 1, null);

      // Only update this level and columns (swimlane children).
      TimelineLayers.ForEachEx(layer =>
      {
        // Runs for every layer, including the leftover lane, and each layer then re-applies its
        // own style either way.
        if (!DoUndo) // else current state has been updated in UpdateTimelineSwimlane - preserve it
        {
          layer.TimelineLayerStyles = swimlaneDefaultStyles;
          layer.UpdateDrawingInfo(swimlaneTimespanSymbology);
          layer.CurrentSymbology = swimlaneTimespanSymbology;
        }
        else
        {
          layer.GetStylesLists();
        }
        layer.ReApplyTimespanSymbologyStyle();
      });
    }

    /// <summary>
    /// Add is idempotent by case-insensitive Id and returns the existing view model on a duplicate.
    /// </summary>
    internal TimelineLayerViewModel AddTimelineLayer(TimelineLayer timelineLayer)
    {
      var timelineLayerViewModel = TimelineLayers.FirstOrDefaultEx(x => string.Equals(x.Id, timelineLayer.Id, StringComparison.OrdinalIgnoreCase));
      if (timelineLayerViewModel != null)
      {
        return timelineLayerViewModel;
      }

      timelineLayerViewModel = new TimelineLayerViewModel(timelineLayer);

      // The layer's items are registered with the swimlane's TemporalItems here, and
      // RemoveTimelineLayer undoes this through RemoveCollection.
      TemporalItems.AddCollection(timelineLayerViewModel.TemporalItems);
      TimelineLayers.AddEx(timelineLayerViewModel);

      timelineLayerViewModel.PropertyChanged += LayerViewModel_PropertyChanged;

      return timelineLayerViewModel;
    }

    /// <summary>
    /// Each property name has its own dispatcher, so a debounced action for one name is queued
    /// separately from the others.
    /// </summary>
    private readonly DebounceDispatcher _layerViewModelPropertyChanged_DataSources_DebounceDispatcher = new();
    private readonly DebounceDispatcher _layerViewModelPropertyChanged_IsVisible_DebounceDispatcher = new();
    private readonly DebounceDispatcher _layerViewModelPropertyChanged_heightOfRow_Debouncer = new();

    private void LayerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "IsVisible":
          // Refresh re-runs FilterTimelineLayers, so a layer that has just been hidden drops out
          // of Children.
          _layerViewModelPropertyChanged_IsVisible_DebounceDispatcher.Debounce(() => Children.Refresh());
          break;

        case "HeightOfRow":
          // Rebuilds from the layers' cached heights, since rebuildChildren defaults to false.
          _layerViewModelPropertyChanged_heightOfRow_Debouncer.Debounce(() => BuildMaxTemporalItemHeight());
          break;

        case "DataSources":
          _layerViewModelPropertyChanged_DataSources_DebounceDispatcher.Debounce(() =>
          {
            // Raises change notifications for the collection properties themselves, so bindings
            // read them again.
            NotifyPropertyChanged(nameof(TimelineLayers));
            NotifyPropertyChanged(nameof(Children));
          });
          break;
      }
    }

    private void TimelineLayers_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
    }

    internal List<TimelineLayerViewModel> AddTimelineLayers(IReadOnlyList<TimelineLayer> timelineLayers)
    {
      // Results keep the input order. Duplicate Ids map to the same view model, which can then
      // appear more than once in the list.
      var tlvms = timelineLayers.Select(AddTimelineLayer).ToList();

      return tlvms;
    }

    internal bool RemoveTimelineLayer(TimelineLayer timelineLayer)
    {
      //NOTE: Any logic needing to know if the influx of TimelineLayers were all removed
      // needs to be implemented before calling this method.
      var timelineLayerViewModel = TimelineLayers?.FirstOrDefaultEx(x => string.Equals(x.Id, timelineLayer.Id, StringComparison.OrdinalIgnoreCase));
      if (timelineLayerViewModel != null)
      {
        TemporalItems.RemoveCollection(timelineLayerViewModel.TemporalItems);
        timelineLayerViewModel.RemoveAllDataSources();
        TimelineLayers.RemoveEx(timelineLayerViewModel);
        timelineLayerViewModel.PropertyChanged -= LayerViewModel_PropertyChanged;
        timelineLayerViewModel.Dispose();
        return true;
      }

      return false;
    }

    internal void RemoveTimelineLayers(IList<TimelineLayer> timelineLayers)
    {
      foreach (var timelineLayer in timelineLayers)
        RemoveTimelineLayer(timelineLayer);
    }

    internal bool RemoveAllTimelineLayers()
    {
      // Iterates over a snapshot because RemoveTimelineLayer changes TimelineLayers during the
      // loop. The method always returns true.
      foreach (var timelineLayer in TimelineLayers.ToListEx())
        RemoveTimelineLayer(timelineLayer.Model);

      return true;
    }

    internal async Task RefreshTemporalItemsAsync(bool refreshOnlyLeftOverLane = false, bool fullRefresh = false)
    {
      // Loads the whole swimlane by its Id without cancellation, then passes the items to the
      // layers.
      IReadOnlyList<TemporalItem> temporalItems = await TimelineService.BuildTemporalItemsAsync(Model.Timeline,
        TimelineLoadMode.LoadBySwimlane, [Id], CancelableProgressor.None);

      RefreshTemporalItems(temporalItems, refreshOnlyLeftOverLane, fullRefresh);
    }

    internal void RefreshTemporalItems(IReadOnlyList<TemporalItem> temporalItems, bool refreshOnlyLeftOverLane = false, bool fullRefresh = false)
    {
      TimelineLayers.ForEachEx(timelineLayer =>
      {
        // With refreshOnlyLeftOverLane set, only the leftover lane receives the items. Heights are
        // rebuilt afterwards in either case.
        if (refreshOnlyLeftOverLane && timelineLayer.Model.LayerType != TimelineLayerType.LeftoverLane)
          return;

        timelineLayer.RefreshTemporalItems(temporalItems, fullRefresh);
      });

      BuildMaxTemporalItemHeight();
    }

    internal Task<IReadOnlyList<TemporalItem>> GetLayersTemporalItemsAsync(List<string> layerIds)
    {
      // Loads only the given layer Ids, with no cancellation. The result may be null, and callers
      // check for that.
      return TimelineService.BuildTemporalItemsAsync(Model.Timeline, TimelineLoadMode.LoadByLayer, layerIds, CancelableProgressor.None);
    }

    internal void ReOrderTimelineLayers(List<TimelineLayer> reorderedLayers)
    {
      var moveList = new List<KeyValuePair<int, int>>();  // oldIndex, newIndex.

      // The model layers and UI layers might not include all the layer view models. For
      // example, adding layers to the map causes the notification for the swimlane to fire, removing layers from the map
      // causes the notification for the leftover lane to fire. As a result, utilizing the existing indexes to help repair model to look
      // like incoming will not work.

      var allDataSourcesIndex = TimelineLayers.Select((val, idx) => new { val, idx }).ToDictionary(x => x.val.Id, x => x.idx);
      // Tracks incoming positions already claimed as move targets. For example, current [A,B,C]
      // and incoming [C,A,B] give the moves (2,0) and (1,2). A is skipped because its recorded
      // index 0 was already claimed, and B is not at its target index 2.
      var processed = new HashSet<int>();
      for (var incomingIndex = 0; incomingIndex < reorderedLayers.Count; ++incomingIndex)
      {
        var incomingId = reorderedLayers[incomingIndex].Id;
        var foundAllDataSourcesIndex = allDataSourcesIndex[incomingId];
        if (incomingIndex == foundAllDataSourcesIndex)
          continue;

        if (processed.Contains(foundAllDataSourcesIndex))
          continue;

        moveList.Add(new KeyValuePair<int, int>(foundAllDataSourcesIndex, incomingIndex));
        // Only the moved Id's entry is updated, so the indexes of the other layers still refer to
        // the starting order.
        allDataSourcesIndex[incomingId] = incomingIndex;
        processed.Add(incomingIndex);
      }

      TimelineLayers.MoveEx(moveList);
    }
  }
}
