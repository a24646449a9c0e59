/*
 * Turns mouse-wheel, pan and box-zoom input into new timeline time ranges, picks a scale type for
 * a range and finds the nearest unfiltered item before or after the visible range. It also builds
 * the timeline's items: BuildTemporalItemsAsync checks for cancellation and the mapping module,
 * then runs BuildTemporalItems on a QueuedTask. That call gets raw data from IntelService through
 * GetTimelineTemporalDataInternal and joins it with the selection and data-source details that
 * GetProcessingCollections reads from the timeline's swimlanes. BuildTimelineSummaryItemsAsync
 * follows the same path for summary bins. The range helpers clamp results to the DateTime limits
 * and keep a minimum span, and two static fields hold values cached across calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Intelligence.Common.Services;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Intelligence.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Intelligence.Common.Models;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using static ArcGIS.Desktop.Intelligence.Common.Modules;
using Size = System.Drawing.Size;
using SummaryTemporalItem = ArcGIS.Desktop.Internal.Intelligence.Timelines.Models.SummaryTemporalItem;
using TimeRange = ArcGIS.Desktop.Internal.Intelligence.Timelines.Models.TimeRange;
using TimelineModule = ArcGIS.Desktop.Intelligence.TimelineModule;
using ImageSourceUtilities = ArcGIS.Desktop.Intelligence.Models.ImageSourceUtilities;
using static ArcGIS.Desktop.Intelligence.Configuration.Helpers.ExtensionsForDependencyObject;
// The timeline border of the timeline panes as the common configuration part builds it (this part's own border,
// Controls\TimelineBorder.cs, waits on the selection events that stay out); the line goes when that one comes in.
using TimelineBorder = ArcGIS.Desktop.Intelligence.Configuration.Controls.TimelineBorder;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;

/// <summary>
/// Every member is static; the two fields are caches shared by all callers and are filled on
/// demand.
/// </summary>
internal class TimelineService
{
    /// <summary>
    /// Holds the range for the current local day, rebuilt by GetDefaultTimelineDateTimes whenever
    /// the day no longer matches.
    /// </summary>
    private static TimelineDateTimes _todayTimelineDateTimes;
    /// <summary>
    /// Assigned once, on the first call of GetPreviewImagesFromNativeObjectAsync.
    /// </summary>
    private static CIMColor defaultCIMColor;

    /// <summary>
    /// Gives a range covering today, in which minimum and start are midnight and maximum and end
    /// are the last tick of the day. The cached value is reused while all four fields still match
    /// today, so the first call after midnight builds a new one and later calls that day return it
    /// unchanged.
    /// </summary>
    internal static TimelineDateTimes GetDefaultTimelineDateTimes()
    {
        DateTime todayStart = DateTime.Today;
        // Subtracting one tick makes the end 23:59:59.9999999, so the range is inclusive and never
        // reaches the next day's midnight.
        DateTime todayEnd = todayStart.AddHours(24).AddTicks(-1);
        if (_todayTimelineDateTimes.MinimumDateTime != todayStart || _todayTimelineDateTimes.MaximumDateTime != todayEnd || _todayTimelineDateTimes.StartDateTime != todayStart || _todayTimelineDateTimes.EndDateTime != todayEnd)
        {
            _todayTimelineDateTimes = new TimelineDateTimes(todayStart, todayEnd, todayStart, todayEnd);
        }

        return _todayTimelineDateTimes;
    }

    /// <summary>
    /// Builds a range from a seed by widening a span under 15 seconds, copying minimum and maximum
    /// into the view range, and then re-centering on that view's midpoint with the given scale
    /// type. For example, a seed whose minimum and maximum are 5 seconds apart gets a data range
    /// from the minimum to 15 seconds minus one tick after it before the view is set.
    /// </summary>
    internal static TimelineDateTimes GetNewDateTimesForRange(TimelineDateTimes seedTimelineDateTimes, TimelineScaleType scaleType = TimelineScaleType.FullExtent)
    {
        TimelineDateTimes baseTdt = seedTimelineDateTimes;
        var retTdt = baseTdt;

        // Measured in raw ticks, so a maximum earlier than the minimum gives a negative span,
        // which also falls below 15 seconds and takes the widening branch.
        TimeSpan timelineDateTimespan = new(baseTdt.MaximumDateTime.Ticks - baseTdt.MinimumDateTime.Ticks);
        if (timelineDateTimespan.TotalSeconds < 15)
        {
            // TimelineDateTimes is immutable (init-only ranges): the widened range is set on a copy.
            retTdt = retTdt with { DataTimeRange = new TimeRange
            {
                Start = seedTimelineDateTimes.MinimumDateTime,
                End = baseTdt.MinimumDateTime.AddSeconds(15).AddTicks(-1)
            } };
            // The base is moved to the widened copy so that the view range below is read from it
            // and not from the seed.
            baseTdt = retTdt;
        }

        retTdt = retTdt with { TimelineViewTimeRange = new TimeRange(baseTdt.MinimumDateTime, baseTdt.MaximumDateTime) };
        baseTdt = retTdt;

        DateTime tdtMiddleDateForStartAndEnd = baseTdt.TimelineViewTimeRange.GetMiddleDateForStartAndEnd();
        // The scale type decides the width of the final range around the midpoint, so the view
        // range set above only fixes the center.
        baseTdt = baseTdt.GetTimelineDateTimesBasedOnCenterAndScaleType(tdtMiddleDateForStartAndEnd, scaleType);

        return baseTdt;
    }

    /// <summary>
    /// Chooses how many ticks one wheel step adds or removes. Zooming out (negative delta) and any
    /// step on the Minute scale use the scale's normal step. Zooming in, or a zero delta, compares
    /// the step with the visible span: when it is at least a third of the span, the -1 variant of
    /// GetTicksForZooming is used. For example, a one-day step over a two-day span gives a ratio of
    /// 0.5 and switches, while over ten days the ratio is 0.1 and the normal step stays.
    /// </summary>
    internal static long CalculateTicksForTheCurrentAdjustment(int mouseWheelDelta, TimelineScaleType currentTimelineScaleType, long currentTimeSpanInTicks)
    {
        long rTicks = currentTimelineScaleType.GetTicksForZooming();

        if (mouseWheelDelta < 0)
            return rTicks;

        if (currentTimelineScaleType == TimelineScaleType.Minute)
        {
            return rTicks;
        }

        // A zero span divides to positive infinity here, which passes the 0.33 test and takes the
        // -1 variant.
        var ratio = (double)rTicks / currentTimeSpanInTicks;
        if (ratio >= 0.33)
            return currentTimelineScaleType.GetTicksForZooming(-1);

        return rTicks;
    }

    /// <summary>
    /// Maps a horizontal pixel to a time linearly across the control. For example, 1000 ticks over
    /// 100 pixels is 10 ticks per pixel, so X = 25 gives start plus 250 ticks. X values left of
    /// zero or past the width give times outside the range, and the fractional tick count is
    /// truncated.
    /// </summary>
    internal static DateTime CalculateDateTimeAtPoint(Point position, DateTime startDate, DateTime endDate, double controlWidth)
    {
        double ticksPerPixel = (endDate.Ticks - startDate.Ticks) / controlWidth;

        double cursorPosition = ticksPerPixel * position.X;
        return startDate.AddTicks((long)cursorPosition);
    }

    /// <summary>
    /// Picks a scale from the span's length, testing from the longest scale down. Ten days is above
    /// 3 and not above 21, so it gives Week. The Year test is inclusive, so 180 days gives Year,
    /// and exactly 730 days stays Year because Decade needs more than 730. Any span of 3 minutes or
    /// less, including a negative one, ends as Minute.
    /// </summary>
    internal static TimelineScaleType GetTimelineScaleTypeForDateRange(DateTime startDateTime, DateTime endDateTime)
    {
        TimeSpan diffInTime = new(endDateTime.Ticks - startDateTime.Ticks);

        if (diffInTime.TotalDays > 730)
            return TimelineScaleType.Decade;
        else if (diffInTime.TotalDays >= 180)
            return TimelineScaleType.Year;
        else if (diffInTime.TotalDays > 21)
            return TimelineScaleType.Month;
        else if (diffInTime.TotalDays > 3)
            return TimelineScaleType.Week;
        else if (diffInTime.TotalHours > 3)
            return TimelineScaleType.Day;
        else if (diffInTime.TotalMinutes > 30)
            return TimelineScaleType.Hour;
        else if (diffInTime.TotalMinutes > 3)
            return TimelineScaleType.QuarterHour;

        return TimelineScaleType.Minute;
    }

    /// <summary>
    /// Returns the unfiltered item whose start is earliest among those starting strictly after the
    /// visible end, or null when the list is empty, when every item is counted as filtered, or when
    /// none qualifies. On equal starts MinBy keeps the first one in list order.
    /// </summary>
    internal static TemporalItem GetMoveToNextFeature(List<TemporalItem> temporalItems, DateTime timelineEndDateTime, int filteredTemporalItemsCount)
    {
        if (temporalItems == null || temporalItems.Count == 0)
            return null;

        if (filteredTemporalItemsCount == temporalItems.Count)
            return null;

        return temporalItems.Where((x) => x.IsFilteredBy == TimelineFilteredByEnum.None && x.ItemStartDateTime > timelineEndDateTime).MinBy((x) => x.ItemStartDateTime);
    }

    /// <summary>
    /// The mirror of GetMoveToNextFeature: the unfiltered item with the latest start strictly
    /// before the visible start, or null in the same cases.
    /// </summary>
    internal static TemporalItem GetMoveToPreviousFeature(List<TemporalItem> temporalItems, DateTime timelineStartDateTime, int filteredTemporalItemsCount)
    {
        if (temporalItems == null || temporalItems.Count == 0)
            return null;

        if (filteredTemporalItemsCount == temporalItems.Count)
            return null;

        return temporalItems.Where((x) => x.IsFilteredBy == TimelineFilteredByEnum.None && x.ItemStartDateTime < timelineStartDateTime).MaxBy((x) => x.ItemStartDateTime);
    }

    /// <summary>
    /// Reports whether any unfiltered item starts before the range and whether any starts after it.
    /// An item starting exactly on Start or End counts for neither side. A missing bound, an empty
    /// list or a fully filtered list gives (false, false).
    /// </summary>
    internal static (bool ItemsExistPrevious, bool ItemsExistNext) CanMoveToFeature(List<TemporalItem> temporalItems, TimeRangeNullable timeRangeNullable, int filteredTemporalItemsCount)
    {
        if (temporalItems == null || temporalItems.Count == 0 || !timeRangeNullable.Start.HasValue || !timeRangeNullable.End.HasValue)
        {
            return (false, false);
        }

        if (filteredTemporalItemsCount == temporalItems.Count)
        {
            return (false, false);
        }

        bool itemsExistPrevious = false;
        bool itemsExistNext = false;

        // The parallel body only ever sets a flag to true, so writes from different threads cannot
        // disagree. The early return is a shortcut that skips comparisons once both are found and
        // does not change the result.
        Parallel.ForEach(temporalItems.Where((TemporalItem temporalItem) => temporalItem.IsFilteredBy == TimelineFilteredByEnum.None), (TemporalItem temporalItem) =>
        {
            if (itemsExistPrevious && itemsExistNext)
            {
                return;
            }

            if (temporalItem.ItemStartDateTime < timeRangeNullable.Start)
            {
                itemsExistPrevious = true;
            }

            if (temporalItem.ItemStartDateTime > timeRangeNullable.End)
            {
                itemsExistNext = true;
            }
        });

        return (itemsExistPrevious, itemsExistNext);
    }

    /// <summary>
    /// Returns the cursor position used for wheel zooming, or null when no zoom should happen.
    /// </summary>
    internal static Point? GetCursorPositionOnMouseWheel(MouseWheelEventArgs args, TimelineScaleType timelineScaleType, TimeRange timeRange)
    {
        // There is nothing more to zoom in on when we're already on the smallest timeline scale and timespan.
        if (args.Delta > 0 && timelineScaleType == TimelineScaleType.Minute)
        {
            // On the Minute scale a zoom in is refused once the visible span is already smaller
            // than one zoom step, because the step could not shrink the range any further.
            long timeSpanInTicks = timeRange.End.Ticks - timeRange.Start.Ticks;
            long currentTicks = timelineScaleType.GetTicksForZooming();

            if (currentTicks > timeSpanInTicks)
                return null;
        }

        // The search starts at the event's Source, so a source that is not a FrameworkElement
        // yields null.
        return GetCursorPositionOnMouseWheel(args, args.Source as FrameworkElement);
    }

    /// <summary>
    /// FindVisualChildrenOrSelf tests the element itself and then its visual descendants, and the
    /// first TimelineBorder found is used. The returned point is relative to that border's top-left
    /// corner, which is the X that the zoom math divides by the control width.
    /// </summary>
    internal static Point? GetCursorPositionOnMouseWheel(MouseWheelEventArgs args, FrameworkElement frameworkElement)
    {
        // The highest-level object under the mouse that we find should be a TimelineBorder - get its mouse-relative position.
        TimelineBorder timelineBorder = frameworkElement?.FindVisualChildrenOrSelf<TimelineBorder>().FirstOrDefault();
        return timelineBorder == null
            ? null
            : args.GetPosition(timelineBorder);
    }

    /// <summary>
    /// Zooms the range by one wheel step while keeping the time under the cursor at the same pixel.
    /// A positive delta moves start forward and end backward to shrink the range, a negative delta
    /// does the opposite, and zero leaves it as is. The step is split by the cursor fraction p:
    /// start moves by step×p and end by step×(1−p). With the cursor at 25 percent, start moves a
    /// quarter of the step and end three quarters. The cursor time then sits at the same fraction
    /// of the new span.
    /// </summary>
    internal static TimeRange ZoomRangeInfoToPointForSpecifiedTimelineScale(Point position, TimelineScaleType scaleType, int delta, TimeRange timeRange, double controlWidth)
    {
        DateTime cursorDateTime = CalculateDateTimeAtPoint(position, timeRange.Start, timeRange.End, controlWidth);

        long timeSpanInTicks = timeRange.End.Ticks - timeRange.Start.Ticks;

        int startSign = 0;
        int endSign = 0;

        if (delta > 0)
        {
            startSign = 1;
            endSign = -1;
        }
        else if (delta < 0)
        {
            startSign = -1;
            endSign = 1;
        }

        // Calculate the distance of each end of the range from the cursor position - allow for this in the value that we apply below
        double cursorTicksPercentage = position.X / controlWidth;
        double invCursorTicksPercentage = 1 - cursorTicksPercentage;

        long currentTicks = CalculateTicksForTheCurrentAdjustment(delta, scaleType, timeSpanInTicks);
        long startDifferenceCursorTicks = (long)(currentTicks * cursorTicksPercentage * startSign);
        long endDifferenceCursorTicks = (long)(currentTicks * invCursorTicksPercentage * endSign);

        // Start is clamped to DateTime.MinValue and end to one tick below DateTime.MaxValue, so
        // AddTicks cannot throw when a zoom out would pass either limit.
        var startDateTime = timeRange.Start.Ticks + startDifferenceCursorTicks < 0 ? DateTime.MinValue : timeRange.Start.AddTicks(startDifferenceCursorTicks);
        var endDateTime = timeRange.End.Ticks + endDifferenceCursorTicks > DateTime.MaxValue.Ticks ? new DateTime(DateTime.MaxValue.Ticks - 1) : timeRange.End.AddTicks(endDifferenceCursorTicks);

        TimeSpan diffInTime = new(endDateTime.Ticks - startDateTime.Ticks);
        _ = GetTimelineScaleTypeForDateRange(startDateTime, endDateTime);
        // A result under 15 seconds, including one whose end fell before its start through a large
        // step, is rebuilt as 15 seconds minus one tick from the new start, clamped at the upper
        // limit.
        if (diffInTime.TotalSeconds < 15)
        {
            endDateTime = startDateTime.Ticks + TimeSpan.FromSeconds(15).Ticks - 1 > DateTime.MaxValue.Ticks ? new DateTime(DateTime.MaxValue.Ticks - 1) : startDateTime.AddSeconds(15).AddTicks(-1);
        }

        return new TimeRange(startDateTime, endDateTime);
    }

    /// <summary>
    /// Entry point for loading items; the work is done in BuildTemporalItemsInternalAsync.
    /// </summary>
    internal static Task<IReadOnlyList<TemporalItem>> BuildTemporalItemsAsync(
        Timeline timeline,
        TimelineLoadMode loadMode,
        IList<string> ids,
        CancelableProgressor cancelableProgressor)
    {
        return BuildTemporalItemsInternalAsync(timeline, loadMode, ids, cancelableProgressor);
    }

    /// <summary>
    /// Cancellation, a null timeline and a missing mapping module all return an already finished
    /// task holding an empty list, without queuing any work. The image scaler and DPI are read and
    /// discarded here, and BuildTemporalItems reads them again inside the queued work. The catch
    /// only sees exceptions thrown before QueuedTask.Run returns. Exceptions inside the queued
    /// lambda reach callers through the returned task.
    /// </summary>
    private static Task<IReadOnlyList<TemporalItem>> BuildTemporalItemsInternalAsync(
        Timeline timeline,
        TimelineLoadMode loadMode,
        IList<string> ids,
        CancelableProgressor cancelableProgressor)
    {
        if ((cancelableProgressor?.CancellationToken.IsCancellationRequested ?? false) || timeline is null)
        {
            return Task.FromResult<IReadOnlyList<TemporalItem>>(ReadOnlyCollection<TemporalItem>.Empty);
        }
        else
        {
            try
            {
                var module = InternalMappingModule;
                if (module == null)
                {
                    return Task.FromResult<IReadOnlyList<TemporalItem>>(ReadOnlyCollection<TemporalItem>.Empty);
                }

                _ = ImageSourceUtilities.ImageScaler;
                _ = WPFHelper.GetDpi(true);

                return QueuedTask.Run(
                    () => { return BuildTemporalItems(timeline, loadMode, ids, cancelableProgressor); },
                    cancelableProgressor ?? CancelableProgressor.None);
            }
            catch (Exception ex)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
                throw;
            }
        }
    }

    /// <summary>
    /// Builds the creation properties, turns each one into a TemporalItem and drops any item whose
    /// start or end is DateTime.MinValue, counting how many were dropped. Cancellation is checked
    /// again after the loop, and a cancel discards everything built so far and returns an empty
    /// list. Load time is logged as a performance event, and a nonzero drop count is logged at
    /// debug level.
    /// </summary>
    internal static IReadOnlyList<TemporalItem> BuildTemporalItems(Timeline timeline, TimelineLoadMode loadMode, IList<string> ids, CancelableProgressor cancelableProgressor)
    {
        if ((cancelableProgressor?.CancellationToken.IsCancellationRequested ?? false) || timeline is null)
        {
            return ReadOnlyCollection<TemporalItem>.Empty;
        }

        try
        {
            var module = InternalMappingModule;
            if (module == null)
            {
                return ReadOnlyCollection<TemporalItem>.Empty;
            }

            int imageScalar = ImageSourceUtilities.ImageScaler;
            var dpiResult = WPFHelper.GetDpi(true);

            long beforeTicks = Stopwatch.GetTimestamp();
            IReadOnlyList<TimelineTemporalItemCreationProperties> temporalItemCreationPropertiesList = BuildTemporalItemCreationPropertiesInternal(timeline, loadMode, ids, imageScalar, dpiResult, cancelableProgressor);
            var timelineFeatures = new List<TemporalItem>();
            int numberOfInvalidTemporalItems = 0;
            foreach (TimelineTemporalItemCreationProperties temporalItemCreationProperty in temporalItemCreationPropertiesList)
            {
                var timelineFeature = new TemporalItem(temporalItemCreationProperty);
                // The test uses the dates that the TemporalItem itself reports, so items flagged
                // but kept by BuildTemporalItemCreationPropertiesInternal are removed here.
                if (timelineFeature.ItemStartDateTime.Equals(DateTime.MinValue) || timelineFeature.ItemEndDateTime.Equals(DateTime.MinValue))
                {
                    numberOfInvalidTemporalItems++;
                    continue;
                }

                timelineFeatures.Add(timelineFeature);
            }

            if (cancelableProgressor?.CancellationToken.IsCancellationRequested ?? false)
            {
                return ReadOnlyCollection<TemporalItem>.Empty;
            }

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(
                EventType.Information, "Performance",
                "Timeline.Load",
                $"{nameof(BuildTemporalItems)}",
                Convert.ToUInt32(Stopwatch.GetElapsedTime(beforeTicks).TotalMilliseconds),
                false);

            if (numberOfInvalidTemporalItems > 0)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, $"Number of invalid Temporal Items: {numberOfInvalidTemporalItems}", true);
            }

            return timelineFeatures;
        }
        catch (Exception ex)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
            throw;
        }
    }

    /// <summary>
    /// Joins the raw service data with the per-layer details from GetProcessingCollections to
    /// produce one creation-properties record per raw item. LoadByMapMember, LoadBySwimlane and
    /// LoadByLayer return empty when no ids are given, and so does any null or incomplete service
    /// data. Items whose layer has no entry in the timeline's data-source map are skipped.
    /// Exceptions, including parse failures of the start and end strings, are logged and rethrown.
    /// </summary>
    private static IReadOnlyList<TimelineTemporalItemCreationProperties> BuildTemporalItemCreationPropertiesInternal(Timeline timeline, TimelineLoadMode loadMode, IList<string> ids, int imageScalar, (int Width, int Height) dpiResult, CancelableProgressor cancelableProgressor)
    {
        if ((cancelableProgressor?.CancellationToken.IsCancellationRequested ?? false) || timeline is null)
        {
            return ReadOnlyCollection<TimelineTemporalItemCreationProperties>.Empty;
        }

        try
        {
            long beforeTicks = Stopwatch.GetTimestamp();

            if (loadMode != TimelineLoadMode.LoadAll && (ids is null || ids.Count == 0))
            {
                return ReadOnlyCollection<TimelineTemporalItemCreationProperties>.Empty;
            }

            IntelTimelineTemporalData? timelineTemporalData = GetTimelineTemporalDataInternal(timeline, loadMode, ids, imageScalar, dpiResult, cancelableProgressor);
            if (timelineTemporalData == null)
            {
                return ReadOnlyCollection<TimelineTemporalItemCreationProperties>.Empty;
            }

            IntelTimelineTemporalData ttd = timelineTemporalData.Value;
            ProcessingCollectionsForTemporalItems processingCollections = GetProcessingCollections(timeline);

            var symbolImageSources = new Dictionary<(string, long), SingleImageSourceCacheItemWithSize>();
            // Every symbol buffer is decoded once per swimlane, giving each swimlane its own
            // bitmap under the key (swimlane ID, buffer index). TryAdd keeps the first entry when
            // two swimlanes share an ID.
            for (int swimlaneIndex = 0; swimlaneIndex < ttd.SwimlaneDetailsArray.Length; swimlaneIndex++)
            {
                SwimlaneDetails swimlaneDetails = ttd.SwimlaneDetailsArray[swimlaneIndex];
                for (int bufferIndex = 0; bufferIndex < ttd.SymbolBuffers.Length; bufferIndex++)
                {
                    BitmapSource source = ImageSourceUtilities.CreateBitmapFromBuffer(ttd.SymbolBuffers[bufferIndex]);
                    // Size is the bitmap's width and height rounded half away from zero and then
                    // integer-divided by the image scaler, with 72 used when decoding gave no
                    // bitmap. For example, 144 with a scaler of 2 gives 72, and 73 gives 36.
                    Size size = new((int)Math.Round(source?.Width ?? 72, MidpointRounding.AwayFromZero) / imageScalar, (int)Math.Round(source?.Height ?? 72, MidpointRounding.AwayFromZero) / imageScalar);
                    var scaleCacheItem = new SingleImageSourceCacheItemWithSize(source, size);
                    symbolImageSources.TryAdd((swimlaneDetails.ID, bufferIndex), scaleCacheItem);
                }
            }

            int counter = 0;
            // Pure red, created once and shared by every item's image cache entry built below.
            CIMRGBColor indicatorCIMColorRgbRedish = new() { R = 255, G = 0, B = 0 };
            var temporalItemCreationPropertiesList = new List<TimelineTemporalItemCreationProperties>();
            foreach (var temporalItem in ttd.TempTemporalItemsArray)
            {
                // The layer and swimlane indexes from the service are used without range checks;
                // an index out of range throws, and the catch logs and rethrows it.
                TimelineLayerDetails tld = ttd.LayerDetailsArray[temporalItem.TimelineLayerDetailsIndex];
                // The dictionary is keyed by the TimelineLayer Id, so this lookup links the
                // service's layer detail ID to the layer's first data source.
                if (!processingCollections.TimelineLayerIdsToMapMemberDataSourceProperties.TryGetValue(tld.ID, out TimelineLaneMapMemberDataSourceProperties properties))
                    continue;

                SwimlaneDetails sd = ttd.SwimlaneDetailsArray[tld.SwimlaneDetailsIndex];

                // Display and category values are optional: an index of -1 or past the end of the
                // value arrays leaves the value null.
                bool hasDisplayValue = temporalItem.DisplayValueIndex >= 0 && temporalItem.DisplayValueIndex < ttd.DisplayFieldValues.Length;
                object categoryValue = temporalItem.CategoryValueIndex >= 0 && temporalItem.CategoryValueIndex < ttd.CategoryFieldValues.Length ? ttd.CategoryFieldValues[temporalItem.CategoryValueIndex] as object : null;
                string displayValue = hasDisplayValue ? ttd.DisplayFieldValues[temporalItem.DisplayValueIndex] : null;

                (string, long) symbolKey = (sd.ID, temporalItem.SymbolIndex);
                (string, long) highlightedSymbolKey = (sd.ID, temporalItem.HighlightedSymbolIndex);
                // A negative symbol index or a key with no decoded bitmap falls back to the
                // module's default image and its computed size.
                if (symbolKey.Item2 < 0 || !symbolImageSources.TryGetValue(symbolKey, out SingleImageSourceCacheItemWithSize symbolItem))
                {
                    ImageSource defaultImageSource = TimelineModule.Instance.DefaultSymbolImageSources.DefaultImageSource;
                    symbolItem = new SingleImageSourceCacheItemWithSize(defaultImageSource, GetSizeFromImageSource(defaultImageSource));
                }

                // The highlighted image falls back to the module's highlighted default when the
                // symbol index is negative or the highlighted key has no decoded bitmap.
                if (symbolKey.Item2 < 0 || !symbolImageSources.TryGetValue(highlightedSymbolKey, out SingleImageSourceCacheItemWithSize highlightedSymbolItem))
                {
                    ImageSource highlightedImageSource = TimelineModule.Instance.DefaultSymbolImageSources.HighlightedImageSource;
                    highlightedSymbolItem = new SingleImageSourceCacheItemWithSize(highlightedImageSource, GetSizeFromImageSource(highlightedImageSource));
                }

                // The with expression gives each item its own copy of the layer's properties
                // carrying that item's display and category values, so the shared dictionary entry
                // stays unchanged. An item is marked selected when its OID is in its map member's
                // current selection. Cascade rows of -1 become row 0, and only timespan layers in
                // Cascade view start collapsed.
                var tcp = new TimelineTemporalItemCreationProperties(
                    new TimelineTemporalItemIdentity(timeline.URI, sd.ID, tld.ID, properties.Id, properties.MapMemberUri, properties.CategoryField, temporalItem.OID, false, ""),
                    properties with { DisplayFieldValue = displayValue, CategoryFieldValue = categoryValue },
                    DateTime.Parse(temporalItem.StartTime),
                    DateTime.Parse(temporalItem.EndTime),
                    displayValue,
                    new ImageSourceCacheItem(
                        symbolItem.ImageSource,
                        highlightedSymbolItem.ImageSource,
                        indicatorCIMColorRgbRedish),
                    categoryValue, processingCollections.MapMemberUri2SelectedItemOiDs.TryGetValue(properties.MapMemberUri, out HashSet<long> value) && value.Contains(temporalItem.OID),
                    symbolItem.Size.Width, symbolItem.Size.Height,
                    temporalItem.ExpandedCascadeRowPosition == -1 ? 0 : temporalItem.ExpandedCascadeRowPosition,
                    temporalItem.CollapsedCascadeRowPosition == -1 ? 0 : temporalItem.CollapsedCascadeRowPosition,
                    properties.IsTimespan && properties.TimelineLaneViewType == TimelineLaneViewType.Cascade ? CascadeRowSetting.Collapsed : CascadeRowSetting.Expanded,
                    processingCollections.defaultTimespanStyle1,
                    processingCollections.defaultTimespanStyle2);

                // These records are still added; the count is only logged, and BuildTemporalItems
                // removes the matching items later.
                if (tcp.StartDateTime.Equals(DateTime.MinValue) || tcp.EndDateTime.Equals(DateTime.MinValue)) counter++;
                temporalItemCreationPropertiesList.Add(tcp);
            }

            if (cancelableProgressor?.CancellationToken.IsCancellationRequested ?? false)
            {
                return ReadOnlyCollection<TimelineTemporalItemCreationProperties>.Empty;
            }

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(
                EventType.Information, "Performance",
                "Timeline.Load",
                $"{nameof(BuildTemporalItemCreationPropertiesInternal)}",
                Convert.ToUInt32(Stopwatch.GetElapsedTime(beforeTicks).TotalMilliseconds),
                false);

            if (counter > 0)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, $"Number of invalid Temporal Creation Properties: {counter}", true);
            }

            return temporalItemCreationPropertiesList;
        }
        catch (Exception ex)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
            throw;
        }
    }

    /// <summary>
    /// Calls the IntelService method that matches the load mode, and any mode without its own case
    /// falls back to the load-all call. ids is only converted to an array in modes that the earlier
    /// empty-ids check has already passed. Data missing any of the three required arrays yields
    /// null. Unlike its callers, this method logs an exception and returns null instead of
    /// rethrowing.
    /// </summary>
    private static IntelTimelineTemporalData? GetTimelineTemporalDataInternal(Timeline timeline, TimelineLoadMode loadMode, IList<string> ids, int imageScalar, (int Width, int Height) dpiResult, CancelableProgressor cancelableProgressor)
    {
        if ((cancelableProgressor?.CancellationToken.IsCancellationRequested ?? false) || timeline is null)
        {
            return null;
        }

        try
        {
            if (loadMode != TimelineLoadMode.LoadAll && (ids is null || ids.Count == 0))
            {
                return null;
            }

            IntelTimelineTemporalData intelTimelineData = loadMode switch
            {
                TimelineLoadMode.LoadByMapMember => IntelService.GetTimelineTemporalDataForMapMembers(
                            Project.Current.ID, timeline.Map.URI, timeline.URI, ids.ToArray(), dpiResult.Width, dpiResult.Height, imageScalar, ProHelper.DefaultColor.Values),
                TimelineLoadMode.LoadBySwimlane => IntelService.GetTimelineTemporalDataForSwimlanes(
                            Project.Current.ID, timeline.Map.URI, timeline.URI, ids.ToArray(), dpiResult.Width, dpiResult.Height, imageScalar, ProHelper.DefaultColor.Values),
                TimelineLoadMode.LoadByLayer => IntelService.GetTimelineTemporalDataForLayers(
                            Project.Current.ID, timeline.Map.URI, timeline.URI, ids.ToArray(), dpiResult.Width, dpiResult.Height, imageScalar, ProHelper.DefaultColor.Values),
                TimelineLoadMode.LoadAll => IntelService.GetTimelineTemporalData(
                            Project.Current.ID, timeline.Map.URI, timeline.URI, dpiResult.Width, dpiResult.Height, imageScalar, ProHelper.DefaultColor.Values),
                _ => IntelService.GetTimelineTemporalData(
                            Project.Current.ID, timeline.Map.URI, timeline.URI, dpiResult.Width, dpiResult.Height, imageScalar, ProHelper.DefaultColor.Values),
            };

            if (intelTimelineData.LayerDetailsArray is null || intelTimelineData.SwimlaneDetailsArray is null || intelTimelineData.TempTemporalItemsArray is null)
            {
                return null;
            }

            return intelTimelineData;
        }
        catch (Exception ex)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
        }

        return null;
    }

    /// <summary>
    /// Builds the summary bins and their statistics on a QueuedTask. A null timeline, cancellation,
    /// a missing mapping module or service data with no details all give an empty collection with
    /// zeroed statistics. The selected ranges are sent as invariant-culture round-trip ("O")
    /// strings together with their count, which is 0 when there are none.
    /// </summary>
    internal static Task<SummaryTemporalItemsResult> BuildTimelineSummaryItemsAsync(
        Timeline timeline,
        HashSet<TimeRange> selectedSummaryViewItems,
        CancelableProgressor cancelableProgressor)
    {
        if (timeline is null || cancelableProgressor?.CancellationToken.IsCancellationRequested == true)
        {
            return Task.FromResult(new SummaryTemporalItemsResult
            {
                SummaryCollection = ReadOnlyCollection<SummaryTemporalItem>.Empty,
                Stats = new SummaryTemporalItemStatistics(0, 0, 0, 0.0)
            });
        }

        try
        {
            if (InternalMappingModule is null)
            {
                return Task.FromResult(new SummaryTemporalItemsResult
                {
                    SummaryCollection = ReadOnlyCollection<SummaryTemporalItem>.Empty,
                    Stats = new SummaryTemporalItemStatistics(0, 0, 0, 0.0)
                });
            }

            int imageScalar = ImageSourceUtilities.ImageScaler;
            (int width, int height) = WPFHelper.GetDpi(true);

            return QueuedTask.Run(() =>
            {
                var selectedSummaryDtos = selectedSummaryViewItems?.Select(tr => new Internal.DesktopService.TimeRangeStr
                {
                    StartTime = tr.Start.ToString("O", CultureInfo.InvariantCulture),
                    EndTime = tr.End.ToString("O", CultureInfo.InvariantCulture)
                }).ToArray();

                IntelTimelineSummaryData summaryTemporalItems = IntelService.GetTimelineSummaryData(
                    Project.Current.ID,
                    timeline.Map.URI,
                    timeline.URI,
                    width,
                    height,
                    imageScalar,
                    selectedSummaryDtos,
                    selectedSummaryDtos?.Length ?? 0);

                if (summaryTemporalItems.SummaryDetailsArray is null)
                {
                    return new SummaryTemporalItemsResult
                    {
                        SummaryCollection = ReadOnlyCollection<SummaryTemporalItem>.Empty,
                        Stats = new SummaryTemporalItemStatistics(0, 0, 0, 0.0)
                    };
                }

                SummaryTemporalItemStatistics stats = new(
                    summaryTemporalItems.Min,
                    summaryTemporalItems.Max,
                    summaryTemporalItems.Total,
                    summaryTemporalItems.Average);

                var summaryCollection = new List<SummaryTemporalItem>();
                ProcessingCollectionsForTemporalItems processingCollections = GetProcessingCollections(timeline);

                foreach (var summaryItem in summaryTemporalItems.SummaryDetailsArray)
                {
                    // The two arrays run in parallel, with the i-th OID belonging to the i-th
                    // map-member index, so a detail whose lengths differ cannot be paired and is
                    // skipped.
                    if (summaryItem.TemporalItemMapMemberURIIndexArray.Length != summaryItem.TemporalItemOIDArray.Length)
                        continue;

                    // Each index points into the URI array shared by all details, which gives one
                    // (map member URI, OID) pair per feature in the bin.
                    var mapMemberUriOidSelectables = summaryItem.TemporalItemMapMemberURIIndexArray
                        .Select((mmUri, ii) => ValueTuple.Create(summaryTemporalItems.TemporalItemMapMemberURIArray[mmUri], summaryItem.TemporalItemOIDArray[ii]))
                        .ToList();

                    if (mapMemberUriOidSelectables.Count == 0)
                        continue;

                    var startTime = DateTime.Parse(summaryItem.StartTimeRange);
                    var endTime = DateTime.Parse(summaryItem.EndTimeRange);

                    var tempDateTimeItem = new SummaryTemporalItem(
                        new TimeRange(startTime, endTime), mapMemberUriOidSelectables);

                    // Selectability comes from the map members whose display tables reported
                    // IsSelectable during GetProcessingCollections.
                    tempDateTimeItem.SetSelectable(processingCollections.MapMemberUrisThatAreSelectable, true);

                    // When the caller gave selected bins, the service's flag is taken as it is.
                    // Otherwise selection is derived from each map member's current feature
                    // selection, starting from false.
                    if (selectedSummaryViewItems?.Count > 0)
                    {
                        tempDateTimeItem.IsSelected = summaryItem.IsSelected;
                    }
                    else
                    {
                        tempDateTimeItem.IsSelected = false;
                        foreach (KeyValuePair<string, HashSet<long>> kvp in processingCollections.MapMemberUri2SelectedItemOiDs)
                        {
                            tempDateTimeItem.SetSelected(new MapMemberUriOidSet(kvp.Key, kvp.Value));
                        }
                    }

                    summaryCollection.Add(tempDateTimeItem);
                }

                return new SummaryTemporalItemsResult
                {
                    SummaryCollection = summaryCollection,
                    Stats = stats
                };
            }, cancelableProgressor ?? CancelableProgressor.None);
        }
        catch (Exception ex)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
            throw;
        }
    }

    /// <summary>
    /// Walks every swimlane, layer and data source of the timeline and gathers three things: each
    /// selectable map member's selected OIDs, the set of selectable map-member URIs, and per-layer
    /// data-source properties. All three use case-insensitive keys. The properties are stored under
    /// the layer's Id with TryAdd, so a layer with several data sources keeps only its first one,
    /// carrying that data source's ID as the properties Id.
    /// </summary>
    private static ProcessingCollectionsForTemporalItems GetProcessingCollections(Timeline timeline)
    {
        var mapMemberUri2SelectedItemOiDs = new Dictionary<string, HashSet<long>>(StringComparer.OrdinalIgnoreCase);
        var mapMemberUrisThatAreSelectable = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var timelineLayerIdsToMapMemberDataSourceProperties = new Dictionary<string, TimelineLaneMapMemberDataSourceProperties>(StringComparer.OrdinalIgnoreCase);

        foreach (TimelineSwimlane swimlane in timeline.Swimlanes)
        {
            foreach (TimelineLayer timelineLayer in swimlane.TimelineLayers)
            {
                foreach (TimelineLaneDataSource dataSource in timelineLayer.DataSources)
                {
                    string timelineLayerId = dataSource.ID;
                    string mapMemberUri = string.Empty;
                    esriFieldType categoryValueType = esriFieldType.esriFieldTypeString;
                    string categoryField = string.Empty;
                    object categoryValue = null;
                    string displayField = string.Empty;
                    string displayValue = string.Empty;
                    bool hasTimePropertiesSet = false;
                    // Data sources that are not map-member sources keep the defaults above: an
                    // empty URI, string category type, no fields and no time properties.
                    TimelineLaneViewType lv = timelineLayer.DrawingInfo.ViewType;

                    if (dataSource is TimelineLaneMapMemberDataSource mmDataSource)
                    {
                        mapMemberUri = mmDataSource.MapMemberURI;
                        categoryValueType = mmDataSource.CategoryValueType;
                        categoryField = mmDataSource.CategoryField;
                        categoryValue = mmDataSource.CategoryValue;
                        displayField = mmDataSource.DisplayField;

                        MapMember mapMember = null;
                        try
                        {
                            mapMember = InternalMappingModule?.GetMapMember(mmDataSource.MapMemberURI);
                            // The flag becomes true only for a time-enabled map member whose time
                            // settings name both a start and an end field.
                            if (mapMember?.IsTimeEnabled() == true && mapMember.CanGetTime())
                            {
                                TimeParameters tsp = mapMember.GetTime();
                                if (!string.IsNullOrWhiteSpace(tsp.StartTimeFieldName) && !string.IsNullOrWhiteSpace(tsp.EndTimeFieldName))
                                {
                                    hasTimePropertiesSet = true;
                                }
                            }
                        }
                        catch
                        {
                            // A failed lookup still leaves properties built for the data source,
                            // just without selection data or the time flag.
                            ProDiagnosticsEventLogger.Instance.EventLogWrite(EventType.Warning, "Failed to retrieve map member for data source.", false);
                        }

                        // Add returns false for a URI already seen, so each map member's selection
                        // is read once even when several data sources point to it.
                        if (mapMember is IDisplayTable tbl && tbl.IsSelectable && mapMemberUrisThatAreSelectable.Add(mmDataSource.MapMemberURI))
                        {
                            // The selection is disposed at the end of this block once its OIDs
                            // have been copied into the set, and a null selection gives an empty
                            // set.
                            using var selection = tbl.GetSelection();
                            HashSet<long> selectedOids = selection?.GetObjectIDs().ToHashSet() ?? [];
                            mapMemberUri2SelectedItemOiDs.TryAdd(mmDataSource.MapMemberURI, selectedOids);
                        }
                    }

                    // The display value starts empty here;
                    // BuildTemporalItemCreationPropertiesInternal fills it per item through a with
                    // copy.
                    TimelineLaneMapMemberDataSourceProperties dataSourceProperties = new(timelineLayerId, mapMemberUri, displayField, displayValue, categoryField, categoryValueType, categoryValue, mapMemberUrisThatAreSelectable.Contains(mapMemberUri), hasTimePropertiesSet, lv);
                    timelineLayerIdsToMapMemberDataSourceProperties.TryAdd(timelineLayer.Id, dataSourceProperties);
                }
            }
        }

        // The same default and default-selected pair goes into both style slots of the result.
        var timespanStyles = (TimespanStyle.DefaultStyle(), TimespanStyle.DefaultSelectedStyle());

        return new ProcessingCollectionsForTemporalItems(
            mapMemberUri2SelectedItemOiDs,
            mapMemberUrisThatAreSelectable,
            timelineLayerIdsToMapMemberDataSourceProperties,
            timespanStyles,
            timespanStyles);
    }

    /// <summary>
    /// Applies the same size rule as the decoded symbol bitmaps: dimensions rounded, 72 when the
    /// source is null, then integer-divided by the current image scaler.
    /// </summary>
    private static Size GetSizeFromImageSource(ImageSource imageSource)
    {
        return new Size((int)Math.Round(imageSource?.Width ?? 72, MidpointRounding.AwayFromZero) / ImageSourceUtilities.ImageScaler,
                                            (int)Math.Round(imageSource?.Height ?? 72, MidpointRounding.AwayFromZero) / ImageSourceUtilities.ImageScaler);
    }

    /// <summary>
    /// Opens a map pop-up for the features named in the event. The event must name at least one
    /// layer and the active map view must be ready. Each URI is matched by ordinal, case-sensitive
    /// equality against the map's flattened members, URIs with no match are dropped, and nothing is
    /// shown when none match.
    /// </summary>
    internal static void HandleShowPopup(TimelinePopupRoutedEventArgs args)
    {
        if (args.LayerURI2OIDListDictionary.Count < 1 || !(MapView.Active?.IsReady == true))
        {
            return;
        }

        var layerUri2OidDictionary = new Dictionary<MapMember, List<long>>();
        IReadOnlyList<MapMember> mapMembers = MapView.Active?.Map?.GetMapMembersAsFlattenedList();

        if (mapMembers == null)
        {
            return;
        }

        foreach (KeyValuePair<string, List<long>> kvp in args.LayerURI2OIDListDictionary)
        {
            var mapMember = mapMembers.FirstOrDefault((p) => p.URI.Equals(kvp.Key));
            if (mapMember != null)
            {
                layerUri2OidDictionary.Add(mapMember, kvp.Value);
            }
        }

        if (layerUri2OidDictionary.Count < 1)
        {
            return;
        }

        MapView.Active?.ShowPopup(SelectionSet.FromDictionary(layerUri2OidDictionary));
    }

    /// <summary>
    /// Shifts the range by the pointer's horizontal movement converted to ticks, with the sign
    /// flipped so that dragging right moves the range earlier. For example, one day across 1000
    /// pixels and a 100-pixel drag to the right moves both ends back 0.1 day. At the lower limit
    /// the start becomes tick 1 and the end stays, and at the upper limit the end becomes one tick
    /// below the maximum and the start stays, so the span shrinks instead of sliding.
    /// </summary>
    internal static TimelineServiceDateStruct HandlePanCommand(TimelinePanRoutedEventArgs args, DateTime timelineStartDateTime, DateTime timelineEndDateTime)
    {
        double ticksPerPixel = (timelineEndDateTime.Ticks - timelineStartDateTime.Ticks) / args.ControlWidth;
        long endticksOnThisPan = (long)(args.PointDelta.X * ticksPerPixel * -1);

        if (timelineStartDateTime.Ticks + endticksOnThisPan < 0)
        {
            return new TimelineServiceDateStruct(new DateTime(1), timelineEndDateTime);
        }

        if (timelineEndDateTime.Ticks + endticksOnThisPan > DateTime.MaxValue.Ticks)
        {
            return new TimelineServiceDateStruct(timelineStartDateTime, new DateTime(DateTime.MaxValue.Ticks - 1));
        }

        var newStartDateTime = timelineStartDateTime.AddTicks(endticksOnThisPan);
        var newEndDateTime = timelineEndDateTime.AddTicks(endticksOnThisPan);
        return new TimelineServiceDateStruct(newStartDateTime, newEndDateTime);
    }

    /// <summary>
    /// Turns a dragged zoom box into a new range: the box's left edge in pixels becomes the start
    /// and its pixel width becomes the span. For example, ten days across 1000 pixels with a box at
    /// X = 200 and 100 pixels wide gives start plus two days and a one-day span. Any result under
    /// one hour is widened to one hour minus one tick, clamped at the upper limit.
    /// </summary>
    internal static TimelineServiceDateStruct HandleZoomCommand(TimelineZoomRoutedEventArgs args, DateTime timelineStartDateTime, DateTime timelineEndDateTime)
    {
        DateTime startDateTime = timelineStartDateTime;
        long timeSpanInTicks = timelineEndDateTime.Ticks - timelineStartDateTime.Ticks;

        double controlWidth = args.ParentControlWidth;
        double controlWidthOverride = args.OverrideParentControlWidth;
        double ticksPerPixel = timeSpanInTicks / controlWidth;

        long priorAdjust = 0;
        // With a positive override width, ticks per pixel is taken from the override, and the
        // start moves back by the width difference in ticks, stopping at tick 1.
        if (controlWidthOverride > 0)
        {
            double controlWidthDifference = controlWidth - controlWidthOverride;
            ticksPerPixel = timeSpanInTicks / controlWidthOverride;
            priorAdjust = (long)(controlWidthDifference * ticksPerPixel);

            startDateTime = startDateTime.Ticks - priorAdjust < 0
                            ? new DateTime(1)
                            : startDateTime.AddTicks(-priorAdjust);
        }

        var offsetX = (long)(ticksPerPixel * args.StartPoint.X);
        DateTime newStartDateTime;

        if (startDateTime.Ticks + offsetX < 0)
        {
            newStartDateTime = new DateTime(1);
        }
        else if (startDateTime.Ticks + offsetX > DateTime.MaxValue.Ticks)
        {
            newStartDateTime = new DateTime(DateTime.MaxValue.Ticks - priorAdjust);
        }
        else
        {
            newStartDateTime = new DateTime(startDateTime.Ticks).AddTicks(offsetX);
        }

        long newWidthInTicks = (long)(args.ZoomWidth * ticksPerPixel);

        DateTime newEndDateTime = newStartDateTime.Ticks + newWidthInTicks > DateTime.MaxValue.Ticks
                        ? new DateTime(DateTime.MaxValue.Ticks - 1)
                        : new DateTime(newStartDateTime.Ticks).AddTicks(newWidthInTicks);

        TimeSpan diffInTime = new(newEndDateTime.Ticks - newStartDateTime.Ticks);
        if (diffInTime.TotalHours < 1)
        {
            newEndDateTime = newStartDateTime.Ticks + TimeSpan.FromHours(1).Ticks - 1 >= DateTime.MaxValue.Ticks ? new DateTime(DateTime.MaxValue.Ticks - 1) : newStartDateTime.AddHours(1).AddTicks(-1);
        }

        return new TimelineServiceDateStruct(newStartDateTime, newEndDateTime);
    }

    /// <summary>
    /// Counts up to 3000 go ahead with no prompt. Larger counts show a Yes/No warning with the
    /// threshold in its text and No as the default, unless a message box is passed in to be used
    /// instead. The module's don't-remind flag is passed by reference so that the prompt helper can
    /// read and update it.
    /// </summary>
    internal static bool HandleWarnUserOfFeatureCount(long featureCount, IMessageBox overrideMessageBox = null)
    {
        if (featureCount <= 3000)
        {
            return true;
        }

        IMessageBox messageBox = overrideMessageBox ?? new MessageBoxProxy(string.Format(ArcGIS.Desktop.Intelligence.LocalResources.TimelineRes.MsgPerformanceWarning, 3000), ArcGIS.Desktop.Intelligence.Properties.Resource.CaptionPerformanceWarning ?? "", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.No);
        return ProHelper.PromptUserWithWarningAndAskToProceed(messageBox, ref TimelineModule._dontRemindMeAboutTheTimelineThreshold);
    }

    internal static Task<ImageSourceCacheItem> GetPreviewImagesFromNativeObjectAsync(TempTemporalItemDetails tempTemporalItemDetails, IntelTimelineTemporalData temporalData)
    {
        // The ??= assignment runs only while the field is still null, so the color is created once
        // for all calls.
        defaultCIMColor ??= CIMColor.CreateRGBColor(255, 0, 0, 100);
        long symbolIndex = tempTemporalItemDetails.SymbolIndex;
        long highlightIndex = tempTemporalItemDetails.HighlightedSymbolIndex;

        // A symbol index that is out of range gives the module's default images instead of a
        // buffer lookup. A highlight index that is out of range gives no highlighted buffer, so
        // the symbol's own image is used for it.
        if (symbolIndex < 0 || symbolIndex >= temporalData.SymbolBuffers.Length)
        {
            return Task.FromResult(TimelineModule.Instance.DefaultSymbolImageSources);
        }

        IPreviewBufferInterop symbolBuffer = temporalData.SymbolBuffers[symbolIndex];
        IPreviewBufferInterop highlightedBuffer = highlightIndex >= 0 && highlightIndex < temporalData.SymbolBuffers.Length ? temporalData.SymbolBuffers[highlightIndex] : null;

        return ImageSourceUtilities.GetPreviewImageFromSymbolReferencePreviewBufferAsync(symbolBuffer, highlightedBuffer, TimelineModule.Instance.DefaultSymbolImageSources);
    }

    /// <summary>
    /// Decodes every symbol buffer in order, so element i matches SymbolBuffers[i]; a buffer that
    /// decodes to null leaves null in its slot after the cast.
    /// </summary>
    internal static ImageSource[] GetPreviewImagesFromNativeObject(IntelTimelineTemporalData temporalData)
    {
        return temporalData.SymbolBuffers.Select(ImageSourceUtilities.CreateBitmapFromBuffer).Cast<ImageSource>().ToArray();
    }

    /// <summary>
    /// A record struct, so two results with the same start and end compare equal.
    /// </summary>
    internal record struct TimelineServiceDateStruct(DateTime StartDateTime, DateTime EndDatetime);
}
