using System;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A span of time between two dates, and the moving of a date by a length of time.</summary>
  public partial class TimeRange
  {
    public TimeRange(DateTime start, DateTime end)
    {
      Start = start;
      End = end;
    }

    /// <summary>The start; null leaves the range open before its end (a view showing only its end instant).</summary>
    public DateTime? Start { get; set; }

    public DateTime End { get; set; }

    /// <summary>
    /// The date moved by the length of time: calendar units (months, years, decades, centuries)
    /// move the calendar (Jan 31 plus a month is Feb 28 or 29), the other units a fixed time.
    /// A date moved past the dates a DateTime holds is the first or last of them when
    /// clampToValidRange, else the date unmoved.
    /// </summary>
    public static DateTime OffsetDateTime(DateTime dateTime, TimeDelta delta, bool clampToValidRange = true)
    {
      if (delta == null || double.IsNaN(delta.Duration) || delta.Duration == 0)
        return dateTime;
      try
      {
        switch (delta.Unit)
        {
          case TimeUnit.Months:
          case TimeUnit.Years:
          case TimeUnit.Decades:
          case TimeUnit.Centuries:
            double months = delta.Duration * (delta.Unit == TimeUnit.Months ? 1 : delta.Unit == TimeUnit.Years ? 12 : delta.Unit == TimeUnit.Decades ? 120 : 1200);
            int wholeMonths = (int)Math.Truncate(months);
            var moved = dateTime.AddMonths(wholeMonths);
            // A part of a month is the part of the month it starts in.
            double fraction = months - wholeMonths;
            return fraction == 0 ? moved : moved.AddDays(fraction * DateTime.DaysInMonth(moved.Year, moved.Month));
          default:
            long unitTicks = delta.Unit switch
            {
              TimeUnit.Milliseconds => TimeSpan.TicksPerMillisecond,
              TimeUnit.Seconds => TimeSpan.TicksPerSecond,
              TimeUnit.Minutes => TimeSpan.TicksPerMinute,
              TimeUnit.Hours => TimeSpan.TicksPerHour,
              TimeUnit.Weeks => TimeSpan.TicksPerDay * 7,
              _ => TimeSpan.TicksPerDay,
            };
            return dateTime.AddTicks(checked((long)(delta.Duration * unitTicks)));
        }
      }
      catch (Exception ex) when (ex is ArgumentOutOfRangeException || ex is OverflowException)
      {
        if (!clampToValidRange)
          return dateTime;
        return delta.Duration > 0 ? DateTime.MaxValue : DateTime.MinValue;
      }
    }
  }
}
