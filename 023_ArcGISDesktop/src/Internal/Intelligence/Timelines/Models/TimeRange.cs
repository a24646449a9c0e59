using System;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

/// <summary>
/// A span of time from <see cref="Start"/> to <see cref="End"/>, both included.
/// </summary>
internal readonly record struct TimeRange(DateTime Start, DateTime End)
{
    public bool IsStartAndEndDateTimeEqual => Start == End;

    public bool IsStartAndEndDateTimeReversed => Start > End;

    /// <summary>
    /// Whether the two ranges share at least one moment; ranges that only touch at an end do.
    /// </summary>
    public bool Intersects(TimeRange other) => Start <= other.End && other.Start <= End;

    public TimeSpan GetTimeSpanForStartAndEnd() => End - Start;

    public DateTime GetMiddleDateForStartAndEnd() => Start.AddTicks((End - Start).Ticks / 2);

    public TimeRangeNullable AsTimeRangeNullable() => new(Start, End);
}

/// <summary>
/// A span of time whose start or end may be unknown.
/// </summary>
internal readonly record struct TimeRangeNullable(DateTime? Start, DateTime? End);
