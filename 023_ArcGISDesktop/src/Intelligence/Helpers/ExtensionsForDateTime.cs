/*
 * Helpers for timeline buckets: they snap a date to the start or end of a week, a month or a
 * scale-sized bucket, and they tile a range into back-to-back buckets.
 * GetTimeRangesFromTimelineScaleType calls GetTimeRangeFromTimelineScaleType over and over, moving
 * one tick past each bucket's end to reach the next bucket. The Week case depends on
 * FirstDayOfWeek. Other helpers fold TemporalItem start and end times into one TimeRange, or find
 * the midpoint between two instants.
 */
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
  internal static class ExtensionsForDateTime
  {
    public static DateTime FirstDayOfWeek(this DateTime dt, DayOfWeek startOfWeek)
    {
      // Number of days back from dt to the most recent startOfWeek; adding 7 keeps the value
      // non-negative before the modulo. Example: dt on a Wednesday (3) with a Sunday (0) start
      // gives (7+3)%7 = 3 days back, and a Sunday dt gives 0.
      var diff = (7 + (dt.DayOfWeek - startOfWeek)) % 7;

      // If stepping back would reach tick zero or earlier, DateTime.MinValue is returned instead
      // of calling AddDays, which would throw below MinValue; .Date also drops the time of day.
      return dt.Ticks - TimeSpan.FromDays(diff).Ticks > 0 ? dt.AddDays(-1 * diff).Date : DateTime.MinValue;
    }
    public static DateTime LastDayOfWeek(this DateTime dt, DayOfWeek startOfWeek)
    {
      // The week end is the last tick before the next week starts, i.e. 23:59:59.9999999 on the
      // sixth day after the start day.
      DateTime endWeek = dt.FirstDayOfWeek(startOfWeek);
      endWeek = endWeek.AddDays(7);
      return endWeek.AddTicks(-1);
    }
    public static DateTime FirstDayOfMonth(this DateTime dt)
    {
      return new DateTime(dt.Year, dt.Month, 1);
    }
    public static DateTime LastDayOfMonth(this DateTime dt)
    {
      // AddMonths from the first of the month handles months of any length; taking one tick off
      // gives the final instant of the last day.
      DateTime endMonth = dt.FirstDayOfMonth();
      endMonth = endMonth.AddMonths(1);
      return endMonth.AddTicks(-1);
    }
    public static DateTime FifteenthOfMonth(this DateTime dt)
    {
      return new DateTime(dt.Year, dt.Month, 15);
    }
    public static bool IsWithinDateTimeRange(this DateTime dt, DateTime startDate, DateTime endDate)
    {
      // Ordering the bounds first lets callers pass them in either order; both ends are inclusive.
      var effectiveStartDate = startDate < endDate ? startDate : endDate;
      var effectiveEndDate = endDate > startDate ? endDate : startDate;

      if (dt < effectiveStartDate)
        return false;

      if (dt > effectiveEndDate)
        return false;

      return true;
    }
    public static int MonthDifference(this DateTime dt, DateTime dateToCompare)
    {
      // Counts calendar months and ignores days. Example: month 1 against month 11 of the previous
      // year gives (1-11)+12*1 = 2; Math.Abs makes the order of the two dates irrelevant.
      return Math.Abs((dt.Month - dateToCompare.Month) + 12 * (dt.Year - dateToCompare.Year));
    }

    /// <summary>
    /// Taken off each bucket's start-of-next so bucket ends are inclusive and never overlap the
    /// next start; added back when stepping to the next bucket.
    /// </summary>
    private static readonly TimeSpan _oneTickTimeSpan = new TimeSpan(1L);

    public static TimeRange GetTimeRangeFromTimelineScaleType(this DateTime dt, TimelineScaleType timelineScaleType)
    {
      DateTime start = dt;
      DateTime end = dt;

      switch (timelineScaleType)
      {
        case TimelineScaleType.Minute:
          start = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
          end = start.AddMinutes(1).Subtract(_oneTickTimeSpan);
          break;

        case TimelineScaleType.QuarterHour:
          // Rounds the minute down to a multiple of 15. Example: minute 37 becomes 37-7 = 30, so
          // the bucket runs from :30 to :44:59.9999999.
          int minutes = dt.Minute - (dt.Minute % 15);
          start = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, minutes, 0);
          end = start.AddMinutes(15).Subtract(_oneTickTimeSpan);
          break;
        case TimelineScaleType.Hour:
          start = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
          end = start.AddHours(1).Subtract(_oneTickTimeSpan);
          break;

        case TimelineScaleType.Day:
          start = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
          end = start.AddDays(1).Subtract(_oneTickTimeSpan);
          break;

        case TimelineScaleType.Week:
          // Weeks here always begin on Sunday, whatever the culture.
          var firstDayOfWeek = dt.FirstDayOfWeek(DayOfWeek.Sunday);
          start = new DateTime(firstDayOfWeek.Year, firstDayOfWeek.Month, firstDayOfWeek.Day, 0, 0, 0);
          end = start.AddDays(7).Subtract(_oneTickTimeSpan);
          break;

        case TimelineScaleType.Month:
          start = new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);
          end = start.AddMonths(1).Subtract(_oneTickTimeSpan);
          break;

        case TimelineScaleType.Year:
          start = new DateTime(dt.Year, 1, 1, 0, 0, 0);
          end = start.AddYears(1).Subtract(_oneTickTimeSpan);
          break;

        default:
          // Any scale not listed above falls through to decade buckets. Example: year 1987 gives
          // 1987-7 = 1980, so the bucket runs from the start of 1980 to the last tick of 1989.
          int firstYearInDecade = dt.Year - (dt.Year % 10);
          start = new DateTime(firstYearInDecade, 1, 1, 0, 0, 0);
          end = start.AddYears(10).Subtract(_oneTickTimeSpan);
          break;
      }

      return new TimeRange(start, end);
    }

    public static List<TimeRange> GetTimeRangesFromTimelineScaleType(this TimeRange tr, TimelineScaleType timelineScaleType)
    {
      var result = new List<TimeRange>();
      var nextTimeRange = tr.Start.GetTimeRangeFromTimelineScaleType(timelineScaleType);
      // The first bucket starts at or before tr.Start, so the first and last buckets can extend
      // beyond tr's bounds.
      while (tr.Intersects(nextTimeRange))
      {
        result.Add(nextTimeRange);
        // One tick past End is exactly the next bucket's start, so consecutive buckets leave no
        // gaps.
        nextTimeRange = nextTimeRange.End.Add(_oneTickTimeSpan).GetTimeRangeFromTimelineScaleType(timelineScaleType);
      }

      return result;
    }

    #region Middle DateTime between two DateTimes

    /// <summary>
    /// Adds half the gap to the earlier bound, so the result stays between the inputs; integer
    /// division rounds odd gaps toward the earlier bound, e.g. a 5-tick gap adds 2.
    /// </summary>
    public static DateTime GetMiddleDateTime(this DateTime mainDateTime, DateTime otherDateTime)
    {
      DateTime earlierBound = mainDateTime > otherDateTime ? otherDateTime : mainDateTime;
      DateTime laterBound = mainDateTime > otherDateTime ? mainDateTime : otherDateTime;
      TimeSpan boundTicks = laterBound - earlierBound;
      var middleTicks = boundTicks.Ticks / 2;

      return earlierBound.AddTicks(middleTicks);
    }

    public static DateTime? GetMiddleDateTime(this DateTime? mainDateTime, DateTime? otherDateTime)
    {
      // A missing bound yields null rather than a midpoint.
      if (mainDateTime == null || otherDateTime == null)
        return null;

      var earlierBound = mainDateTime > otherDateTime ? otherDateTime : mainDateTime;
      var laterBound = mainDateTime > otherDateTime ? mainDateTime : otherDateTime;
      var boundTicks = laterBound - earlierBound;
      var middleTicks = boundTicks.Value.Ticks / 2;

      return earlierBound.Value.AddTicks(middleTicks);
    }

    #endregion

    #region Compute Minimum and Maximum DateTimes

    internal static TimeRange ComputeMinimumAndMaximumDateTimes(TimeRangeNullable cachedTimeRangeNullable, IList<TemporalItem> temporalItems)
    {
      // The cached range is used only when both of its ends are set; otherwise the range comes
      // from the smallest ItemStartDateTime and the largest ItemEndDateTime. An empty list leaves
      // the seeds, giving the inverted range MaxValue..MinValue.
      if (cachedTimeRangeNullable.Start != null && cachedTimeRangeNullable.End != null)
        return new TimeRange(cachedTimeRangeNullable.Start.Value, cachedTimeRangeNullable.End.Value);

      var initialValue = new { minimumStartDateTime = DateTime.MaxValue, maximumStartDateTime = DateTime.MinValue };
      var result = temporalItems.Aggregate(initialValue, (accumulator, o) => new { minimumStartDateTime = o.ItemStartDateTime < accumulator.minimumStartDateTime ? o.ItemStartDateTime : accumulator.minimumStartDateTime, maximumStartDateTime = o.ItemEndDateTime > accumulator.maximumStartDateTime ? o.ItemEndDateTime : accumulator.maximumStartDateTime, });

      return new TimeRange(result.minimumStartDateTime, result.maximumStartDateTime);
    }

    internal static TimeRange ComputeMinimumAndMaximumDateTimesForSelection(IList<TemporalItem> temporalItems)
    {
      var initialValue = new { minimumStartDateTime = DateTime.MaxValue, maximumStartDateTime = DateTime.MinValue };
      // Only selected items count; with none selected the result is the inverted seed range
      // MaxValue..MinValue.
      var result = temporalItems.Where(x => x.IsSelected).ToList().Aggregate(initialValue, (accumulator, o) => new { minimumStartDateTime = o.ItemStartDateTime < accumulator.minimumStartDateTime ? o.ItemStartDateTime : accumulator.minimumStartDateTime, maximumStartDateTime = o.ItemEndDateTime > accumulator.maximumStartDateTime ? o.ItemEndDateTime : accumulator.maximumStartDateTime, });

      return new TimeRange(result.minimumStartDateTime, result.maximumStartDateTime);
    }

    #endregion

    internal static bool IsValidForCulture(this DateTime dt, CultureInfo culture)
    {
      Calendar cal = culture.DateTimeFormat.Calendar;
      // True when dt falls inside the culture calendar's supported range, both ends inclusive.
      return dt >= cal.MinSupportedDateTime && dt <= cal.MaxSupportedDateTime;
    }
  }
}
