using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
  /// <summary>
  /// The timeline pane's view model of its timeline: one lane view model per swimlane (each making
  /// its layers'), the temporal items of them all, their selection, and the time range the view
  /// shows with whether unfiltered items lie before or after it.
  /// </summary>
  internal sealed class TimelineViewModel : TimelineViewModelBaseGenericWithDisplayControls<Timeline>
  {
    private ThreadSafeObservableCollection<TimelineSwimlaneViewModel> _swimlanes;
    private TimeRange _timelineViewTimeRange;
    private double _controlWidth;
    private bool _canMoveToNextFeature;
    private bool _canMoveToPreviousFeature;

    public TimelineViewModel(Timeline timeline) : base(timeline)
    {
      Id = timeline.URI;
      Name = timeline.Name;
      foreach (var swimlane in timeline.Swimlanes)
      {
        var swimlaneViewModel = new TimelineSwimlaneViewModel(swimlane);
        TemporalItems.AddCollection(swimlaneViewModel.TemporalItems);
        Swimlanes.AddEx(swimlaneViewModel);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        foreach (var swimlane in Swimlanes.ToListEx())
        {
          TemporalItems.RemoveCollection(swimlane.TemporalItems);
          swimlane.Dispose();
        }
        _swimlanes = null;
      }

      base.Dispose(disposing);
    }

    /// <summary>The lanes of the timeline, top first.</summary>
    public ThreadSafeObservableCollection<TimelineSwimlaneViewModel> Swimlanes => _swimlanes ??= new ThreadSafeObservableCollection<TimelineSwimlaneViewModel>();

    /// <summary>The time range the timeline view shows.</summary>
    public TimeRange TimelineViewTimeRange
    {
      get => _timelineViewTimeRange;
      set => SetProperty(ref _timelineViewTimeRange, value);
    }

    /// <summary>The width of the timeline control (the pane's view sets it as it is laid out); no step to a later feature before it is known.</summary>
    public double ControlWidth
    {
      get => _controlWidth;
      set
      {
        SetProperty(ref _controlWidth, value);
        UpdateCanMoveToFeature();
      }
    }

    public bool CanMoveToNextFeature
    {
      get => _canMoveToNextFeature && ControlWidth > 0;
      private set => SetProperty(ref _canMoveToNextFeature, value);
    }

    public bool CanMoveToPreviousFeature
    {
      get => _canMoveToPreviousFeature && ControlWidth > 0;
      private set => SetProperty(ref _canMoveToPreviousFeature, value);
    }

    protected internal override TimeRangeNullable CachedMinMaxDateTime(bool rebuildChildren = false)
    {
      DateTime? minDateTime = null;
      DateTime? maxDateTime = null;
      Swimlanes.ForEachEx(swimlane =>
      {
        var (start, end) = swimlane.CachedMinMaxDateTime(rebuildChildren);
        if (minDateTime == null || minDateTime > start)
          minDateTime = start;
        if (maxDateTime == null || maxDateTime < end)
          maxDateTime = end;
      });

      return new TimeRangeNullable(minDateTime, maxDateTime);
    }

    protected internal override void BuildMaxTemporalItemHeight(bool rebuildChildren = false)
    {
      var maxHeight = 45;
      Swimlanes.ForEachEx(swimlane =>
      {
        if (rebuildChildren)
          swimlane.BuildMaxTemporalItemHeight(rebuildChildren);
        if (swimlane.MaxTemporalItemHeight > maxHeight)
          maxHeight = swimlane.MaxTemporalItemHeight;
      });

      MaxTemporalItemHeight = maxHeight;
    }

    /// <summary>
    /// Loads the items of every lane in one fetch, then fits the view to their full extent.
    /// </summary>
    internal async Task RefreshTemporalItemsAsync()
    {
      IReadOnlyList<TemporalItem> temporalItems = await TimelineService.BuildTemporalItemsAsync(Model, TimelineLoadMode.LoadAll, null, CancelableProgressor.None);
      Swimlanes.ForEachEx(swimlane => swimlane.RefreshTemporalItems(temporalItems));
      UpdateFilteredTemporalItemsCount();
      ResetRange();
    }

    /// <summary>Fits the view to the items' extent at the scale type (the full extent by default).</summary>
    internal void ResetRange(TimelineScaleType scaleType = TimelineScaleType.FullExtent) => ApplyAdjustment(ResetRangeInfo(TimelineViewTimeRange, scaleType));

    /// <summary>Moves the view, keeping its width, to the first unfiltered item after it.</summary>
    internal void MoveToNextFeature(TimelineScaleType scaleType)
    {
      if (CanMoveToNextFeature)
        ApplyAdjustment(MoveToNextFeature(scaleType, TimelineViewTimeRange, ControlWidth));
    }

    /// <summary>Moves the view, keeping its width, to start at the last unfiltered item before it.</summary>
    internal void MoveToPreviousFeature(TimelineScaleType scaleType)
    {
      if (CanMoveToPreviousFeature)
        ApplyAdjustment(MoveToPreviousFeature(scaleType, TimelineViewTimeRange));
    }

    /// <summary>Whether unfiltered items lie before or after the view, for the current items and filters.</summary>
    internal void UpdateCanMoveToFeature()
    {
      // The service gives (items before, items after).
      var (previous, next) = ResetCanMoveToFeature(TimelineViewTimeRange);
      CanMoveToPreviousFeature = previous;
      CanMoveToNextFeature = next;
    }

    private void ApplyAdjustment(TimelineViewAdjustmentResult result)
    {
      if (!result.ValidResult || result.StartAndEndDateTimes.Start is not DateTime start || result.StartAndEndDateTimes.End is not DateTime end)
        return;
      TimelineViewTimeRange = new TimeRange(start, end);
      // The service gives (items before, items after).
      var (previous, next) = result.CanMoveToFeatures;
      CanMoveToPreviousFeature = previous;
      CanMoveToNextFeature = next;
    }

    /// <summary>
    /// Deselects every item; with clearFilteredBySelection the items hidden by the selection filter
    /// are shown again as well.
    /// </summary>
    internal void ClearTemporalItemsSelection(bool clearFilteredBySelection)
    {
      var temporalItems = TemporalItemsSnapshot;
      if (clearFilteredBySelection)
        temporalItems.ClearSelection();
      else
        temporalItems.ForEach(temporalItem => temporalItem.IsSelected = false);
      NotifyPropertyChanged(nameof(SelectionItemCount));
    }

    /// <summary>Selects the items whose object ids the sets hold for their map members.</summary>
    internal void SetSelection(List<MapMemberUriOidSet> mapMemberUriOidSets)
    {
      var temporalItems = TemporalItemsSnapshot;
      foreach (var mapMemberUriOidSet in mapMemberUriOidSets)
        temporalItems.ForEach(temporalItem => temporalItem.SetSelected(mapMemberUriOidSet));
      NotifyPropertyChanged(nameof(SelectionItemCount));
    }

    /// <summary>Hides the unselected items (the selection filter) and shows the selected ones.</summary>
    internal void UpdateFilteredBySelection()
    {
      TemporalItemsSnapshot.UpdateFilteredBySelection();
      UpdateFilteredTemporalItemsCount();
      UpdateCanMoveToFeature();
    }

    /// <summary>Applies the map's new selection to the items of this timeline's map members.</summary>
    internal void OnMapSelectionChangedEventImpl(MapSelectionChangedEventArgs obj)
    {
      if (Model == null || obj?.Selection == null)
        return;
      if (!string.Equals(obj.Map?.URI, Model.Map?.URI, StringComparison.OrdinalIgnoreCase))
        return;

      TemporalItemsSnapshot.SetSelection(obj.Selection, Model.GetMapMemberURIs(), Model.HonorSelection);
      NotifyPropertyChanged(nameof(SelectionItemCount));
      if (Model.HonorSelection)
      {
        UpdateFilteredTemporalItemsCount();
        UpdateCanMoveToFeature();
      }
    }
  }
}
