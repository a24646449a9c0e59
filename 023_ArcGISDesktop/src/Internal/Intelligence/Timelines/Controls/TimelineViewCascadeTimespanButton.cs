/*
 * Keeps a ribbon button in step with the view type of the timeline swimlanes and layers selected
 * in the active table of contents, and on click applies a view type to them. Changes to the
 * selection collections and View property change events all go into a debounced refresh. The
 * refresh counts how many selected items are cascaded, stores the view type the button will apply
 * next in `_buttonState`, and swaps the images, caption and tooltip to match. A click reads the
 * same selection, keeps only items on the current timeline map pane's timeline, and writes the
 * stored state as one composite operation through the map's operation manager. The constructor
 * hooks the events and the finalizer unhooks them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.Intelligence.Common.Modules;
using TimelineModule = ArcGIS.Desktop.Intelligence.TimelineModule;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
  /// <summary>
  /// Button that toggles the swimlane property "ViewType" to determine whether to cascade the swimlane or to overlap its contents.
  /// </summary>
  internal class TimelineViewCascadeTimespanButton : TimelineRibbonButtonBase
  {
    #region Fields
    // Used to track the state of the view type between "Cascade" and "Overlap".
    private TimelineLaneViewType _buttonState = TimelineLaneViewType.Cascade;

    // Debounce dispatcher for throttling UI updates
    private readonly DebounceDispatcher _refreshDebounceDispatcher = new DebounceDispatcher();

    // Event subscription tokens
    private SubscriptionToken _timelineSwimlanePropertiesChangedEventToken = null;
    private SubscriptionToken _timelineLayerPropertiesChangedEventToken = null;

    // Cached images
    private ImageSource _smallCascadeBitmapImage = null;
    private ImageSource _smallOverlapBitmapImage = null;
    private ImageSource _largeCascadeBitmapImage = null;
    private ImageSource _largeOverlapBitmapImage = null;
    #endregion

    #region Properties

    /// <summary>
    /// Falls back to the module's last active timeline map pane when the active pane is not a
    /// timeline map pane, so a click still has a timeline to filter against after focus moves to
    /// another pane.
    /// </summary>
    protected TimelineMapPaneViewModel CurrentTimelineMapPane =>
      ((FrameworkApplication.Panes?.ActivePane as TimelineMapPaneViewModel) ?? TimelineModule.Instance.LastActiveTimelineMapPane);
    #region Images
    private ImageSource SmallCascadeBitmapImage
    {
      get
      {
        // The resource is looked up once and cached. If the key is missing or is not an
        // ImageSource, the field stays null and the lookup runs again on the next read.
        return _smallCascadeBitmapImage ?? (_smallCascadeBitmapImage = Application.Current.Resources[@"CascadeTimespans16"] as ImageSource);
      }
    }

    private ImageSource SmallOverlapBitmapImage
    {
      get
      {
        return _smallOverlapBitmapImage ?? (_smallOverlapBitmapImage = Application.Current.Resources[@"StackTimespans16"] as ImageSource);
      }
    }

    private ImageSource LargeCascadeBitmapImage
    {
      get
      {
        return _largeCascadeBitmapImage ?? (_largeCascadeBitmapImage = Application.Current.Resources[@"CascadeTimespans32"] as ImageSource);
      }
    }

    private ImageSource LargeOverlapBitmapImage
    {
      get
      {
        return _largeOverlapBitmapImage ?? (_largeOverlapBitmapImage = Application.Current.Resources[@"StackTimespans32"] as ImageSource);
      }
    }
    #endregion Images

    #endregion Properties

    #region Constructors
    /// <summary>
    /// Button for Cascade Timespan
    /// </summary>
    internal TimelineViewCascadeTimespanButton()
    {
      // These match the initial `_buttonState` of Cascade. The tooltip is not set here; it is only
      // assigned when UpdateButtonProperties sees a state change.
      SmallImage = SmallCascadeBitmapImage;
      LargeImage = LargeCascadeBitmapImage;
      Caption = TimelineRes.CascadeLayerOn;
      // Events are hooked before the first Refresh so selection changes made while that debounced
      // refresh is pending still schedule another one.
      HookEvents();
      Refresh();
    }
    /// <summary>
    /// HookEvents(false) only runs the unhook half, releasing the collection handlers and event
    /// subscriptions.
    /// </summary>
    ~TimelineViewCascadeTimespanButton() { HookEvents(false); }

    protected override void OnClick()
    {
      // OnClick is synchronous, so the async body is passed to ProHelper.NonAwaitCall rather than
      // awaited here.
      ProHelper.NonAwaitCall(OnClickImpl);
    }
    #endregion Constructors

    #region Event Handlers
    /// <summary>
    /// Hook/Unhook to the events needed to keep this button in sync.
    /// </summary>
    /// <param name="hook"></param>
    internal void HookEvents(bool hook = true)
    {
      // Unhooking always runs first, so calling HookEvents() again replaces the existing
      // subscriptions instead of adding duplicate handlers.
      if (!FrameworkApplication.TestMode)
      {
        // The handler is attached to whichever collection ActiveTOC exposes at the time of the
        // call. Pattern matching skips it when the TOC or collection is null or does not raise
        // change notifications.
        if (InternalMappingModule?.ActiveTOC?.SelectedTimelineSwimlanes is System.Collections.Specialized.INotifyCollectionChanged selectedSwimlanes)
          selectedSwimlanes.CollectionChanged -= SelectedTimelineSwimlanes_CollectionChanged;
        if (InternalMappingModule?.ActiveTOC?.SelectedTimelineLayers is System.Collections.Specialized.INotifyCollectionChanged selectedLayers)
          selectedLayers.CollectionChanged -= SelectedTimelineLayers_CollectionChanged;

        // The returned token, expected to be null after unsubscribing, is stored so a later unhook
        // has nothing left to release.
        _timelineSwimlanePropertiesChangedEventToken = WPFHelper.UnsubscribeToken(_timelineSwimlanePropertiesChangedEventToken, TimelineSwimlanePropertiesChangedEvent.Unsubscribe);
        _timelineLayerPropertiesChangedEventToken = WPFHelper.UnsubscribeToken(_timelineLayerPropertiesChangedEventToken, TimelineLayerPropertiesChangedEvent.Unsubscribe);
      }

      // In test mode neither half runs, so the button never follows selection or property events.
      if (hook && !FrameworkApplication.TestMode)
      {
        if (InternalMappingModule?.ActiveTOC?.SelectedTimelineSwimlanes is System.Collections.Specialized.INotifyCollectionChanged selectedSwimlanes)
          selectedSwimlanes.CollectionChanged += SelectedTimelineSwimlanes_CollectionChanged;
        if (InternalMappingModule?.ActiveTOC?.SelectedTimelineLayers is System.Collections.Specialized.INotifyCollectionChanged selectedLayers)
          selectedLayers.CollectionChanged += SelectedTimelineLayers_CollectionChanged;

        _timelineSwimlanePropertiesChangedEventToken = TimelineSwimlanePropertiesChangedEvent.Subscribe(OnTimelineSwimlanePropertiesChangedEvent, false);
        _timelineLayerPropertiesChangedEventToken = TimelineLayerPropertiesChangedEvent.Subscribe(OnTimelineLayerPropertiesChangedEvent, false);
      }
    }

    private void SelectedTimelineLayers_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      Refresh();
    }

    private void SelectedTimelineSwimlanes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      Refresh();
    }

    private void OnTimelineSwimlanePropertiesChangedEvent(TimelineSwimlanePropertiesChangedEventArgs obj)
    {
      // Only changes that include the View property matter; other swimlane or layer property edits
      // leave the button as it is.
      if (obj.Properties.Any(p => p == TimelineSwimlaneProperty.View))
        Refresh();
    }

    private void OnTimelineLayerPropertiesChangedEvent(TimelineLayerPropertiesChangedEventArgs obj)
    {
      if (obj.Properties.Any(p => p == TimelineLayerProperty.View))
        Refresh();
    }
    #endregion Event Handlers

    private void Refresh()
    {
      // Every event handler and the constructor go through here, so a burst of selection and
      // property events leads to RefreshImpl running through the debouncer instead of once per
      // event.
      _refreshDebounceDispatcher.Debounce(RefreshImpl);
    }

    private void RefreshImpl()
    {
      // Distinct removes repeated entries so an item listed twice does not count twice in the vote
      // below.
      var selectedSwimlanes = InternalMappingModule?.ActiveTOC?.SelectedTimelineSwimlanes?.Distinct().ToList() ??
        new List<TimelineSwimlane>();
      var selectedLayers = InternalMappingModule?.ActiveTOC?.SelectedTimelineLayers?.Distinct().ToList() ??
        new List<TimelineLayer>();

      // On any of these early returns the button keeps its previous state and images. Examples are
      // an empty selection, swimlanes spread over more than one timeline, layers from more than
      // one swimlane, or several swimlanes selected together with layers.
      if ((selectedSwimlanes.Count == 0 && selectedLayers.Count == 0) || // If no items are selected
        selectedSwimlanes.Select(sl => sl.Timeline.URI).Distinct().Count() > 1 || // ... or ALL of the selected swimlanes AND layers do not point to the same timeline.
        selectedLayers.Select(tl => tl.Timeline.URI).Distinct().Count() > 1 ||
        selectedLayers.Select(tl => tl.Swimlane.Id).Distinct().Count() > 1 ||
        (selectedSwimlanes.Count > 1 && selectedLayers.Count > 0))
        return;

      // At this point, the timeline of all selected items are identical
      int swimlanesWithSameViewType = 0;
      int swimlanesWithOpositeViewType = 0;

      // Lets compare the count of swimlanes and swimlane layers against our focus selection...
      if (selectedSwimlanes.Count == 1 &&
        selectedLayers.Count > 0)
      {
        // With one swimlane and some of its layers selected, only the layers vote. The swimlane's
        // own view type is not counted.
        swimlanesWithSameViewType = selectedLayers.Count(sl => sl.DrawingInfo.ViewType == TimelineLaneViewType.Cascade);
        swimlanesWithOpositeViewType = selectedLayers.Count - swimlanesWithSameViewType;
      }
      else if (selectedLayers.Count == 0 &&
        selectedSwimlanes.Count > 0)
      {
        // Example: three swimlanes, two cascaded and one overlapped, give 2 against 1, so the
        // button switches to Overlap.
        swimlanesWithSameViewType = selectedSwimlanes.Count(sl => sl.DrawingInfo.ViewType == TimelineLaneViewType.Cascade);
        swimlanesWithOpositeViewType = selectedSwimlanes.Count - swimlanesWithSameViewType;
      }

      // If most items are cascaded, the next state offered by the button is Overlap; otherwise Cascade.
      if (swimlanesWithSameViewType > swimlanesWithOpositeViewType)
      {
        UpdateButtonProperties(TimelineLaneViewType.Overlap);
      }
      else
      {
        // A tie goes to Cascade. For example, one cascaded and one overlapped swimlane give 1
        // against 1.
        UpdateButtonProperties(TimelineLaneViewType.Cascade);
      }
    }

    private async Task OnClickImpl()
    {
      // Items whose timeline URI differs from the current pane's, compared case-insensitively, are
      // dropped. The click therefore edits only the timeline shown in that pane, even though
      // RefreshImpl looked at the unfiltered selection.
      var selectedSwimlanes = InternalMappingModule?.ActiveTOC?.SelectedTimelineSwimlanes?.Distinct().Where(sl => string.Equals(sl.Timeline.URI, CurrentTimelineMapPane.TimelineUri, StringComparison.InvariantCultureIgnoreCase)).ToArray() ??
        Array.Empty<TimelineSwimlane>();
      var selectedLayers = InternalMappingModule?.ActiveTOC?.SelectedTimelineLayers?.Distinct().Where(tl => string.Equals(tl.Timeline.URI, CurrentTimelineMapPane.TimelineUri, StringComparison.InvariantCultureIgnoreCase)).ToArray() ??
        Array.Empty<TimelineLayer>();

      // Nothing selected / filtered selected items to edit
      if (selectedSwimlanes.Length == 0 && selectedLayers.Length == 0)
        return;

      // Combine all operations into one command
      var operations = new List<Operation>();

      // Selecting swimlanes alone applies the state to those swimlanes and to every layer inside
      // them, so the lanes and their contents end up with the same view type.
      if (selectedSwimlanes.Length > 0 && selectedLayers.Length == 0)
      {
        // All swimlanes get clicked!
        var sp = Enumerable.Repeat(TimelineSwimlaneProperty.View, selectedSwimlanes.Length).ToArray();
        // The property and value arrays run parallel to the item array. Entry i of each applies to
        // item i, so all three must have the same length. The values are boxed as object for the
        // operation's generic value slots.
        var values = Enumerable.Repeat<object>(_buttonState, selectedSwimlanes.Length).ToArray();

        var op = new UpdateTimelineSwimlanePropertiesOperation(
                selectedSwimlanes.First().Timeline, selectedSwimlanes, sp, values);
        operations.Add(op);

        // All layers of swimlanes get clicked!
        var tl = selectedSwimlanes.SelectMany(sl => sl.TimelineLayers).ToArray();
        // Each layer carries its own timeline, so the layer operation gets one timeline per layer
        // rather than a single shared one.
        var timelines = tl.Select(tl => tl.Timeline).ToArray();
        var tlp = Enumerable.Repeat(TimelineLayerProperty.View, tl.Length).ToArray();
        var tlValues = Enumerable.Repeat<object>(_buttonState, tl.Length).ToArray();

        var op2 = new UpdateTimelineLayerPropertiesOperation(timelines, tl, tlp, tlValues);
        operations.Add(op2);
      }
      else if (selectedSwimlanes.Length == 1 && selectedLayers.Length > 0)
      {
        // Just the selected layers get clicked
        var timelines = selectedLayers.Select(tl => tl.Timeline).ToArray();
        var tlp = Enumerable.Repeat(TimelineLayerProperty.View, selectedLayers.Length).ToArray();
        var tlValues = Enumerable.Repeat<object>(_buttonState, selectedLayers.Length).ToArray();

        var op2 = new UpdateTimelineLayerPropertiesOperation(timelines, selectedLayers, tlp, tlValues);
        operations.Add(op2);

        // Also, get a hold of the singular, representative selected swimlane (in case of a Wildcard Layer)
        var swimlaneForWildcardLayer = selectedLayers.FirstOrDefault(x => x.LayerType == TimelineLayerType.Wildcard)?.Swimlane;
        // Only the first wildcard layer's swimlane is also updated. Selections with no wildcard
        // layer change the layers alone.
        if (swimlaneForWildcardLayer != null)
        {
          var op = new UpdateTimelineSwimlanePropertiesOperation(
                  swimlaneForWildcardLayer.Timeline, [swimlaneForWildcardLayer],
                  [TimelineSwimlaneProperty.View], [_buttonState]);
          operations.Add(op);
        }
      }

      // The list stays empty when several swimlanes are selected together with layers, so that
      // combination does nothing.
      if (operations.Count > 0)
      {
        // The operation name follows the state being applied: Cascade uses the same text as the
        // button's Cascade caption.
        var opName = _buttonState == TimelineLaneViewType.Cascade ?
          TimelineRes.CascadeLayerOn :
          TimelineRes.CascadeLayerOff;
        var composite = new CompositeOperation(operations, opName);
        // The operation manager comes from the first filtered item's timeline map. If that map or
        // its manager is null, the composite is built but not run.
        var timeline = (selectedSwimlanes.FirstOrDefault()?.Timeline ?? selectedLayers.FirstOrDefault()?.Timeline);
        if (timeline?.Map?.OperationManager is { } manager)
          await manager.DoAsync(composite);
      }
    }

    #region UX Updates
    private void UpdateButtonProperties(TimelineLaneViewType? buttonStateToSwitchTo = null)
    {
      // Set new button UI state if this is a state change
      if (buttonStateToSwitchTo == null || buttonStateToSwitchTo == _buttonState)
        return;
      // The cast unwraps the nullable, which the check above has proven non-null. The UI is only
      // restyled when the stored state actually changes.
      _buttonState = (TimelineLaneViewType)buttonStateToSwitchTo;

      if (_buttonState == TimelineLaneViewType.Overlap)
      {
        SmallImage = SmallOverlapBitmapImage;
        LargeImage = LargeOverlapBitmapImage;
        Caption = TimelineRes.CascadeLayerOff;
        Tooltip = TimelineRes.StackTimespanToolTip;
      }
      else
      {
        SmallImage = SmallCascadeBitmapImage;
        LargeImage = LargeCascadeBitmapImage;
        Caption = TimelineRes.CascadeLayerOn;
        Tooltip = TimelineRes.CascadeTimespanToolTip;
      }
    }
    #endregion UX Updates
  }
}
