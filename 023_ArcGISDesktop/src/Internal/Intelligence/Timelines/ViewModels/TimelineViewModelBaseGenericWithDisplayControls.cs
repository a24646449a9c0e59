/*
 * Turns timeline navigation requests (reset to full extent, zoom to selection, step to the next or
 * previous item, zoom around a pointer position) into a new visible time range and flags saying
 * whether stepping forward or backward is still possible. Each public method reads a snapshot of
 * the inherited temporal items and derives a range, mostly through TimelineService. It then packs
 * that range with ResetCanMoveToFeature's flags into a TimelineViewAdjustmentResult. When there is
 * nothing to act on, the methods return DefaultInvalidResult rather than a range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels {
  internal abstract class TimelineViewModelBaseGenericWithDisplayControls<T> : TimelineViewModelBaseGeneric<T>
    where T : class {
    #region constructor

    internal TimelineViewModelBaseGenericWithDisplayControls(T model) : base(model) {
      // This class declares its own Model property, separate from the base class's property of the
      // same name, so both are set to the same instance.
      Model = model;
    }

    #endregion

    /// <summary>
    /// Give the base class access to the T Model (typically mapped one way from the T Config).
    /// </summary>
    public T Model { get; set; }

    #region methods

    public TimelineViewAdjustmentResult ResetRangeInfo(TimeRange timelineViewTimeRange,
      TimelineScaleType scaleType = TimelineScaleType.FullExtent) {
      // The snapshot is a copy, so later changes to the live collection do not affect this
      // calculation.
      var temporalItems = TemporalItemsSnapshot ?? [];
      TimelineDateTimes newTimelineDateTimes;
      // With no items there is no data extent to fit, so the service's default date times are used
      // instead.
      if (temporalItems.Count < 1) {
        newTimelineDateTimes = TimelineService.GetDefaultTimelineDateTimes();
      }
      else {
        // The cached data extent is paired with the current view range and handed to the service,
        // which applies scaleType to produce the new view.
        var min = CachedMinMaxDateTime().ComputeMinimumAndMaximumDateTimes(temporalItems);
        newTimelineDateTimes = TimelineService.GetNewDateTimesForRange(
          new TimelineDateTimes(min, timelineViewTimeRange), scaleType);
      }

      return new TimelineViewAdjustmentResult(
        newTimelineDateTimes.TimelineViewTimeRange.AsTimeRangeNullable(),
        ResetCanMoveToFeature(newTimelineDateTimes.TimelineViewTimeRange, temporalItems));
    }

    public TimelineViewAdjustmentResult ZoomToSelection(TimeRange timeRange,
      double controlWidth) {
      var temporalItems = TemporalItemsSnapshot ?? [];
      bool hasAnySelection = temporalItems.Any(x => x.IsSelected);
      // The view is left unchanged when nothing is selected.
      if (!hasAnySelection) {
        return TimelineViewAdjustmentResult.DefaultInvalidResult;
      }

      var minMaxSelected = temporalItems.ComputeMinimumAndMaximumDateTimesForSelection();
      TimeRange adjustedTimeRange;
      long timeRangeBufferValue = minMaxSelected.GetBufferInTicksForLastTimestamp(controlWidth);
      // If the selection plus a buffer on each side fits inside the current view, the view width
      // is kept and centred on the selection. For example, a 10-tick selection with a 2-tick
      // buffer needs 14 ticks. In a 100-tick view, the new range runs from the selection's middle
      // minus 50 to its middle plus 50.
      if ((minMaxSelected.GetTimeSpanForStartAndEnd().Ticks + (timeRangeBufferValue * 2)) <
          timeRange.GetTimeSpanForStartAndEnd().Ticks) {
        var halfView = timeRange.GetTimeSpanForStartAndEnd().Ticks / 2;
        var middleTimeStamp = minMaxSelected.GetMiddleDateForStartAndEnd();
        adjustedTimeRange = new TimeRange(middleTimeStamp.AddTicks(-halfView),
          middleTimeStamp.AddTicks(halfView));
      }
      else {
        // Otherwise the view becomes the selection widened by the buffer on each side, so the view
        // zooms out.
        adjustedTimeRange = new TimeRange(minMaxSelected.Start.AddTicks(-timeRangeBufferValue),
          minMaxSelected.End.AddTicks(timeRangeBufferValue));
      }

      return new TimelineViewAdjustmentResult(adjustedTimeRange.AsTimeRangeNullable(),
        ResetCanMoveToFeature(adjustedTimeRange, temporalItems));
    }

    public TimelineViewAdjustmentResult MoveToNextFeature(TimelineScaleType scaleType, TimeRange timeRange,
      double controlWidth) {
      var snapshot = TemporalItemsSnapshot;
      if (snapshot == null) {
        return TimelineViewAdjustmentResult.DefaultInvalidResult;
      }

      var filteredTemporalItemsCount = FilteredTemporalItemsCount;
      var nextItem = TimelineService.GetMoveToNextFeature(snapshot, timeRange.End, filteredTemporalItemsCount);
      if (nextItem == null) {
        return TimelineViewAdjustmentResult.DefaultInvalidResult;
      }

      var nextItemDateTime = nextItem.ItemStartDateTime;
      var timeRangeBufferValue = timeRange.GetBufferInTicksForLastTimestamp(controlWidth);
      // The shift places the view's end one buffer past the next item's start. For example, with
      // view 100..200, an item at 250 and a buffer of 5, the delta is 55 and the new view is
      // 155..255.
      var newRangeDelta = new TimeSpan(nextItemDateTime.Ticks - timeRange.End.Ticks).Ticks + timeRangeBufferValue;
      // adjust the current range to the newly identified range.
      var adjustedTimeRange = new TimeRange(timeRange.Start.AddTicks(newRangeDelta),
        timeRange.End.AddTicks(newRangeDelta));
      return new TimelineViewAdjustmentResult(adjustedTimeRange.AsTimeRangeNullable(),
        ResetCanMoveToFeature(adjustedTimeRange, snapshot));
    }

    public TimelineViewAdjustmentResult MoveToPreviousFeature(TimelineScaleType scaleType,
      TimeRange timeRange) {
      var snapshot = TemporalItemsSnapshot;
      if (snapshot == null) {
        return TimelineViewAdjustmentResult.DefaultInvalidResult;
      }

      var filteredTemporalItemsCount = FilteredTemporalItemsCount;
      var previousItem =
        TimelineService.GetMoveToPreviousFeature(snapshot, timeRange.Start, filteredTemporalItemsCount);
      if (previousItem == null) {
        return TimelineViewAdjustmentResult.DefaultInvalidResult;
      }

      // adjust the current range to the newly identified start.
      var previousItemDateTime = previousItem.ItemStartDateTime;
      // No buffer is added here, so the view starts exactly at the previous item. For example,
      // with view 100..200 and an item at 40, the delta is -60 and the new view is 40..140.
      var newRangeDelta = new TimeSpan(previousItemDateTime.Ticks - timeRange.Start.Ticks).Ticks;
      var adjustedTimeRange = new TimeRange(timeRange.Start.AddTicks(newRangeDelta),
        timeRange.End.AddTicks(newRangeDelta));
      return new TimelineViewAdjustmentResult(adjustedTimeRange.AsTimeRangeNullable(),
        ResetCanMoveToFeature(adjustedTimeRange, snapshot));
    }

    internal TimelineViewAdjustmentResult ZoomRangeInfoToPointForSpecifiedTimelineScale(
      Point position,
      TimelineScaleType scaleType,
      int delta, TimeRange timeRange, double controlWidth) {
      var adjustedTimeRange = TimelineService.ZoomRangeInfoToPointForSpecifiedTimelineScale(position, scaleType, delta,
        timeRange, controlWidth);
      // Passing null makes ResetCanMoveToFeature take a fresh snapshot.
      return new TimelineViewAdjustmentResult(adjustedTimeRange.AsTimeRangeNullable(),
        ResetCanMoveToFeature(adjustedTimeRange, null));
    }

    internal (bool CanMoveToNextFeature, bool CanMoveToPrevFeature) ResetCanMoveToFeature(TimeRange timeRange,
      List<TemporalItem> temporalItems = null) {
      // The caller's snapshot is reused when one is given, so the flags match the items the range
      // was computed from.
      var timelineTemporalItemsSnapshot = temporalItems ?? TemporalItemsSnapshot;
      var result = TimelineService.CanMoveToFeature(timelineTemporalItemsSnapshot, timeRange.AsTimeRangeNullable(),
        FilteredTemporalItemsCount);
      return result;
    }

    #endregion
  }
}
