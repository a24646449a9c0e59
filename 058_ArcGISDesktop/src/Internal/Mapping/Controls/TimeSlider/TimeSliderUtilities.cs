using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
  /// <summary>
  /// Conversions between the time slider's values (OLE automation dates) and dates, and between
  /// time spans and counts of a time unit.
  /// </summary>
  internal static class TimeSliderUtilities
  {
    // The range DateTime.FromOADate accepts.
    private const double MinOADate = -657435.0;
    private const double MaxOADate = 2958465.99999999;

    /// <summary>
    /// The date of a slider value; values outside the dates' range give the first or last date.
    /// </summary>
    public static DateTime GetDateTime(double oaDate)
    {
      if (oaDate <= MinOADate)
        return DateTime.MinValue;
      if (oaDate >= MaxOADate)
        return DateTime.MaxValue;
      return DateTime.FromOADate(oaDate);
    }

    /// <summary>
    /// The slider value of a date. A value keeps whole milliseconds: a start is cut down to its
    /// millisecond, an end is taken up to the next one, so the value still covers the date.
    /// </summary>
    public static double GetOADate(DateTime dateTime, bool isStart = true)
    {
      if (!isStart)
      {
        long partOfMillisecond = dateTime.Ticks % TimeSpan.TicksPerMillisecond;
        if (partOfMillisecond != 0 && DateTime.MaxValue.Ticks - dateTime.Ticks >= TimeSpan.TicksPerMillisecond)
          dateTime = dateTime.AddTicks(TimeSpan.TicksPerMillisecond - partOfMillisecond);
      }
      return dateTime.ToOADate();
    }

    /// <summary>
    /// A time span as a count of a unit; months and longer units count 30 and 365 days.
    /// </summary>
    public static double GetDateInUnits(TimeUnit unit, TimeSpan timeSpan)
    {
      switch (unit)
      {
        case TimeUnit.Milliseconds:
          return timeSpan.TotalMilliseconds;
        case TimeUnit.Seconds:
          return timeSpan.TotalSeconds;
        case TimeUnit.Minutes:
          return timeSpan.TotalMinutes;
        case TimeUnit.Hours:
          return timeSpan.TotalHours;
        case TimeUnit.Weeks:
          return timeSpan.TotalDays / 7.0;
        case TimeUnit.Months:
          return timeSpan.TotalDays / 30.0;
        case TimeUnit.Years:
          return timeSpan.TotalDays / 365.0;
        case TimeUnit.Decades:
          return timeSpan.TotalDays / 3650.0;
        case TimeUnit.Centuries:
          return timeSpan.TotalDays / 36500.0;
        default:
          return timeSpan.TotalDays;
      }
    }

    /// <summary>
    /// The span from start to end as a count of a unit; months and longer units count calendar
    /// months from start, plus the part of the month that is left (Jan 15 to Mar 1 is 1.5 months).
    /// </summary>
    public static double GetDateInUnits(TimeUnit unit, TimeSpan timeSpan, DateTime startDateTime, DateTime endDateTime)
    {
      if (unit < TimeUnit.Months)
        return GetDateInUnits(unit, timeSpan);

      int months = (endDateTime.Year - startDateTime.Year) * 12 + endDateTime.Month - startDateTime.Month;
      if (months > 0 && SafeAddMonths(startDateTime, months) > endDateTime)
        months--;
      else if (months < 0 && SafeAddMonths(startDateTime, months) < endDateTime)
        months++;
      var monthStart = SafeAddMonths(startDateTime, months);
      var monthEnd = SafeAddMonths(monthStart, endDateTime >= monthStart ? 1 : -1);
      double monthTicks = Math.Abs((monthEnd - monthStart).Ticks);
      double total = months + (monthTicks > 0 ? (endDateTime - monthStart).Ticks / monthTicks : 0);

      switch (unit)
      {
        case TimeUnit.Years:
          return total / 12.0;
        case TimeUnit.Decades:
          return total / 120.0;
        case TimeUnit.Centuries:
          return total / 1200.0;
        default:
          return total;
      }
    }

    /// <summary>
    /// The date moved to the nearest whole multiple of interval units: seconds to hours from the
    /// start of the day, days from the start of the month, weeks from the start of the year, months
    /// from January and years from year zero.
    /// </summary>
    public static DateTime SnapDateTime(DateTime dateTime, TimeUnit unit, double interval)
    {
      int step = Math.Max(1, (int)Math.Round(interval));
      switch (unit)
      {
        case TimeUnit.Milliseconds:
        case TimeUnit.Seconds:
        case TimeUnit.Minutes:
        case TimeUnit.Hours:
          {
            long unitTicks = unit == TimeUnit.Milliseconds ? TimeSpan.TicksPerMillisecond :
                             unit == TimeUnit.Seconds ? TimeSpan.TicksPerSecond :
                             unit == TimeUnit.Minutes ? TimeSpan.TicksPerMinute : TimeSpan.TicksPerHour;
            long stepTicks = unitTicks * step;
            long ticksInDay = dateTime.TimeOfDay.Ticks;
            long snapped = (long)Math.Round((double)ticksInDay / stepTicks) * stepTicks;
            return SafeAddTicks(dateTime.Date, snapped);
          }
        case TimeUnit.Days:
          {
            var monthStart = new DateTime(dateTime.Year, dateTime.Month, 1, 0, 0, 0, dateTime.Kind);
            double days = (dateTime - monthStart).TotalDays;
            return SafeAddTicks(monthStart, (long)Math.Round(days / step) * step * TimeSpan.TicksPerDay);
          }
        case TimeUnit.Weeks:
          {
            var yearStart = new DateTime(dateTime.Year, 1, 1, 0, 0, 0, dateTime.Kind);
            double weeks = (dateTime - yearStart).TotalDays / 7.0;
            return SafeAddTicks(yearStart, (long)Math.Round(weeks / step) * step * 7 * TimeSpan.TicksPerDay);
          }
        case TimeUnit.Months:
          {
            var yearStart = new DateTime(dateTime.Year, 1, 1, 0, 0, 0, dateTime.Kind);
            int months = dateTime.Month - 1 + (dateTime.Day - 1 + dateTime.TimeOfDay.TotalDays >= DateTime.DaysInMonth(dateTime.Year, dateTime.Month) / 2.0 ? 1 : 0);
            return SafeAddMonths(yearStart, (int)Math.Round((double)months / step) * step);
          }
        default:
          {
            int unitYears = unit == TimeUnit.Decades ? 10 : unit == TimeUnit.Centuries ? 100 : 1;
            var yearStart = new DateTime(dateTime.Year, 1, 1, 0, 0, 0, dateTime.Kind);
            double years = dateTime.Year + (dateTime - yearStart).TotalDays / (DateTime.IsLeapYear(dateTime.Year) ? 366.0 : 365.0);
            int stepYears = unitYears * step;
            int snappedYear = (int)Math.Round(years / stepYears) * stepYears;
            snappedYear = Math.Min(Math.Max(snappedYear, 1), 9999);
            return new DateTime(snappedYear, 1, 1, 0, 0, 0, dateTime.Kind);
          }
      }
    }

    /// <summary>The time of one time reference read on the clock of another.</summary>
    public static Task<DateTime> ProjectTime(DateTime time, TimeReference fromReference, TimeReference toReference)
    {
      return Task.FromResult(TimeZoneProjectionHelper.ProjectTimeToTimeReference(time, fromReference, toReference));
    }

    private static DateTime SafeAddMonths(DateTime dateTime, int months)
    {
      int target = dateTime.Year * 12 + dateTime.Month - 1 + months;
      if (target < 12)
        return DateTime.MinValue;
      if (target > 9999 * 12 + 11)
        return DateTime.MaxValue;
      return dateTime.AddMonths(months);
    }

    private static DateTime SafeAddTicks(DateTime dateTime, long ticks)
    {
      if (ticks > 0 && DateTime.MaxValue.Ticks - dateTime.Ticks < ticks)
        return DateTime.MaxValue;
      if (ticks < 0 && dateTime.Ticks < -ticks)
        return DateTime.MinValue;
      return dateTime.AddTicks(ticks);
    }
  }
}
