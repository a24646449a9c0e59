using System;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class TimelineServiceTests
  {
    // The timeline shows a date range at the widest scale whose threshold the range passes.
    [Fact]
    public void GetTimelineScaleTypeForDateRange_PicksTheScaleForTheRange()
    {
      var start = new DateTime(2024, 1, 1);

      Assert.Equal(TimelineScaleType.Year, TimelineService.GetTimelineScaleTypeForDateRange(start, start.AddDays(200)));
      Assert.Equal(TimelineScaleType.Hour, TimelineService.GetTimelineScaleTypeForDateRange(start, start.AddHours(2)));
      Assert.Equal(TimelineScaleType.Minute, TimelineService.GetTimelineScaleTypeForDateRange(start, start.AddMinutes(2)));
    }

    // Data of under 15 seconds is widened to 15 seconds from its start, and the view shows it all.
    [Fact]
    public void GetNewDateTimesForRange_WidensAShortDataRangeTo15Seconds()
    {
      var noon = new DateTime(2024, 1, 1, 12, 0, 0);

      var result = TimelineService.GetNewDateTimesForRange(new TimelineDateTimes(noon, noon, noon, noon));

      Assert.Equal(noon, result.MinimumDateTime);
      Assert.Equal(noon.AddSeconds(15).AddTicks(-1), result.MaximumDateTime);
      Assert.True(result.EndDateTime - result.StartDateTime >= TimeSpan.FromSeconds(15) - TimeSpan.FromTicks(2));
    }
  }
}
