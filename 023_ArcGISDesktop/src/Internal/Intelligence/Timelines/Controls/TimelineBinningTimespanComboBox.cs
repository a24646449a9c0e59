/*
 * A combo box that lets the user pick the binning timespan of the current timeline and keeps its
 * selection in step with that timeline. The constructor fills eight fixed items from Minute to
 * Decade and subscribes to timeline activation and property-change events. Construction,
 * activation and property changes can all reach RefreshSelectedItem, which reads the pane's
 * timespan and selects the matching item. While that runs, a flag makes OnSelectionChange ignore
 * the change, so only user picks are written back to the timeline through QueuedTask. Dispose,
 * also called from the finalizer, releases both subscriptions.
 */
using System;
using System.Linq;
using System.Text.Json;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Events;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
  internal sealed class TimelineBinningTimespanComboBox : ComboBox, IDisposable
  {
    #region Private Fields

    /// <summary>
    /// Item last applied to or read from the timeline, used to skip writing the same timespan
    /// twice; null when the timeline's timespan matched no item.
    /// </summary>
    private TimelineBinningTimespanItem? _previousItem;

    /// <summary>
    /// URI of the timeline the selection reflects; it starts empty so the first real URI seen
    /// differs from it and triggers a refresh.
    /// </summary>
    private string? _currentTimelineCIMPath = string.Empty;
    /// <summary>
    /// True only while RefreshSelectedItem sets SelectedItem, so OnSelectionChange does not treat
    /// that code-driven change as a user pick.
    /// </summary>
    private bool _refreshingSelectedItem;

    private EnumToFriendlyNameConverter _enumToFrendlyNameConverter = new();

    #region Events

    private SubscriptionToken? _onTimelineActivatedEventSubscriptionToken;
    private SubscriptionToken? _onTimelinePropertiesChangedEventSubscriptionToken;

    #endregion Events

    #endregion Private Fields

    #region Constructor

    internal TimelineBinningTimespanComboBox()
    {
      BuildComboBoxItems();

      _onTimelineActivatedEventSubscriptionToken = TimelineActivatedEvent.Subscribe(OnTimelineActivatedEvent, false);
      _onTimelinePropertiesChangedEventSubscriptionToken = TimelinePropertiesChangedEvent.Subscribe(OnTimelinePropertiesChangedEvent, false);
    }

    #endregion Constructor

    #region Private Properties

    /// <summary>
    /// Uses the active pane when it is a timeline pane and otherwise falls back to the module's
    /// last active timeline map pane, so the control still has a target when focus moves to another
    /// pane.
    /// </summary>
    private TimelineMapPaneViewModel? TimelineMapPane =>
      FrameworkApplication.Panes?.ActivePane as TimelineMapPaneViewModel ?? ArcGIS.Desktop.Intelligence.TimelineModule.Instance.LastActiveTimelineMapPane;

    private Timeline? CurrentTimeline => TimelineMapPane?.TimelineMapping;

    #endregion Private Properties

    #region Finalizers

    /// <summary>
    /// Releases the event subscriptions if Dispose was never called.
    /// </summary>
    ~TimelineBinningTimespanComboBox()
    {
      Dispose();
    }

    #endregion Finalizers

    #region Private Methods

    private void BuildComboBoxItems()
    {
      // Clearing first means a rebuild replaces the eight items rather than adding duplicates.
      Clear();

      Add(TimelineBinningTimespanItemFactory(TimelineScaleType.Minute));
      Add(TimelineBinningTimespanItemFactory(TimelineScaleType.QuarterHour));
      Add(TimelineBinningTimespanItemFactory(TimelineScaleType.Hour));
      Add(TimelineBinningTimespanItemFactory(TimelineScaleType.Day));
      Add(TimelineBinningTimespanItemFactory(TimelineScaleType.Week));
      Add(TimelineBinningTimespanItemFactory(TimelineScaleType.Month));
      Add(TimelineBinningTimespanItemFactory(TimelineScaleType.Year));
      Add(TimelineBinningTimespanItemFactory(TimelineScaleType.Decade));


      // With no timeline available yet, the selection stays unset until an activation event
      // supplies a URI.
      var timelineCIMPath = CurrentTimeline?.URI ?? string.Empty;

      if (string.IsNullOrWhiteSpace(timelineCIMPath)) return;
      if (_currentTimelineCIMPath.Equals(timelineCIMPath)) return;

      _currentTimelineCIMPath = timelineCIMPath;
      RefreshSelectedItem();
    }

    private void RefreshSelectedItem()
    {
      _refreshingSelectedItem = true;
      // Get the current Binning Timespan from the timeline
      TimelineScaleType currentBinningTimespan = TimelineMapPane?.TimelineBinningTimespan ?? TimelineScaleType.FullExtent;

      // Sets the selected item based on the timeline's current binning timespan
      // Sometimes the timeline's binning timespan isn't set so set the selected index to the first item in the list i.e. Minute
      var matchingItem = ItemCollection?.FirstOrDefault(x => x is TimelineBinningTimespanItem item && item.Value.Equals(currentBinningTimespan));
      // Example: with no pane the timespan falls back to FullExtent, which matches no item, so
      // Minute (the first item) is shown while _previousItem stays null, and a later pick of
      // Minute is still written.
      SelectedItem = matchingItem ?? ItemCollection?.FirstOrDefault();
      _previousItem = matchingItem as TimelineBinningTimespanItem;

      _refreshingSelectedItem = false;
    }

    #endregion Private Methods

    #region Event Subscriptions

    #region Timeline Activated Event

    private void OnTimelineActivatedEvent(TimelineActivatedEventArgs obj)
    {
      if (!obj.IsActive) return;

      // Reactivating the timeline already shown keeps the current selection.
      if (_currentTimelineCIMPath.Equals(obj.TimelineMapPaneViewModel.TimelineUri)) return;

      _currentTimelineCIMPath = obj.TimelineMapPaneViewModel.TimelineUri;

      // Clearing both the selection and _previousItem first ensures nothing from the previous
      // timeline stays selected or counts as already applied.
      _previousItem = null;
      SelectedItem = null;
      SelectedIndex = -1;

      RefreshSelectedItem();
    }

    private void OnTimelinePropertiesChangedEvent(TimelinePropertiesChangedEventArgs obj)
    {
      // The event may arrive off the UI thread, so the handler re-posts itself and changes the
      // selection only on the UI thread.
      if (!Utilities.IsOnUIThread)
      {
        Utilities.RunOnUIThread(() => OnTimelinePropertiesChangedEvent(obj));
        return;
      }

      if (string.IsNullOrWhiteSpace(_currentTimelineCIMPath)) return;

      // Only handling the case when the UI selection hasn't been refreshed, when it is refreshed it pulls the 
      // new timeline binning timespan from the timeline object on init for the newly activated timeline.
      for (var i = 0; i < obj.Timelines.Length; i++)
      {
        var timeline = obj.Timelines[i];

        // Timelines and Properties are read as parallel arrays by index; only an entry for the
        // current timeline whose property is BinningTimespan triggers a refresh.
        if (!_currentTimelineCIMPath.Equals(timeline.URI)) continue;

        if (obj.Properties[i] is TimelineProperty.BinningTimespan)
        {
          RefreshSelectedItem();
        }
      }
    }

    #endregion Timeline Activated Event

    #endregion Event Subscriptions

    #region Protected Methods

    protected override async void OnSelectionChange(ComboBoxItem item)
    {
      // The != false test also returns when there is no timeline pane at all, since a null pane
      // yields null rather than false.
      if (_refreshingSelectedItem || TimelineMapPane?.IsPaneClosingOrProjectClosing != false) return;

      if (item is not TimelineBinningTimespanItem timelineBinningTimespanItem) return;

      // Picking the item already applied does not write to the timeline again. Refreshing sets
      // _previousItem to the timeline's applied timespan, so any other pick is written.
      if (Equals(timelineBinningTimespanItem, _previousItem)) return;

      _previousItem = timelineBinningTimespanItem;

      esriTimeUnits binningTimespan =
        ExtensionsForTimeline.GetEsriTimeUnits(timelineBinningTimespanItem.Value);

      if (CurrentTimeline is not IInternalTimeline timeline) return;

      // SetBinningTimespan runs inside QueuedTask.Run, off the UI thread.
      await QueuedTask.Run(() =>
      {
        timeline.SetBinningTimespan(binningTimespan);
      });
    }

    #endregion Protected Methods

    #region Public Methods

    /// <summary>
    /// A second call does nothing, because both tokens are set to null after the first unsubscribes
    /// them.
    /// </summary>
    public void Dispose()
    {
      if (_onTimelineActivatedEventSubscriptionToken is not null)
      {
        TimelineActivatedEvent.Unsubscribe(_onTimelineActivatedEventSubscriptionToken);
      }

      if (_onTimelinePropertiesChangedEventSubscriptionToken is not null)
      {
        TimelinePropertiesChangedEvent.Unsubscribe(_onTimelinePropertiesChangedEventSubscriptionToken);
      }

      _onTimelineActivatedEventSubscriptionToken = null;
      _onTimelinePropertiesChangedEventSubscriptionToken = null;
    }

    #endregion Public Methods

    #region Private Functions

    private TimelineBinningTimespanItem TimelineBinningTimespanItemFactory(TimelineScaleType timelineScaleType)
    {
      // The display text comes from the enum's friendly name, while the item keeps the enum value
      // that RefreshSelectedItem matches against.
      var friendlyName = (string)_enumToFrendlyNameConverter.Convert(timelineScaleType, typeof(string), null, null);

      return new TimelineBinningTimespanItem(timelineScaleType, friendlyName);
    }

    #endregion Private Functions
  }
}
