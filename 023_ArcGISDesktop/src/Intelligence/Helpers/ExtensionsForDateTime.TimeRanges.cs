using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ConfigurationTimelineService = ArcGIS.Desktop.Intelligence.Configuration.Services.TimelineService;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
  /// <summary>
  /// The time range computations in the extension form the timeline view models call them in.
  /// </summary>
  internal static class ExtensionsForTimeRanges
  {
    internal static TimeRange ComputeMinimumAndMaximumDateTimes(this TimeRangeNullable cachedTimeRangeNullable, IList<TemporalItem> temporalItems) =>
      ExtensionsForDateTime.ComputeMinimumAndMaximumDateTimes(cachedTimeRangeNullable, temporalItems);

    internal static TimeRange ComputeMinimumAndMaximumDateTimesForSelection(this IList<TemporalItem> temporalItems) =>
      ExtensionsForDateTime.ComputeMinimumAndMaximumDateTimesForSelection(temporalItems);

    /// <summary>The ticks that the last timestamp's room on the control (the timeline service's pixel buffer) stands for in the range.</summary>
    internal static long GetBufferInTicksForLastTimestamp(this TimeRange timeRange, double controlWidth) =>
      ConfigurationTimelineService.GetBufferForLastTimestamp(timeRange.Start, timeRange.End, controlWidth);
  }
}
