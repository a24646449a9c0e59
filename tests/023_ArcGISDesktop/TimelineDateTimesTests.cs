using System;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class TimelineDateTimesTests
  {
    // A configurable span centers the view on the date and keeps the data range.
    [Fact]
    public void GetTimelineDateTimesBasedOnCenterAndScaleType_CentersTheConfigurableSpan()
    {
      var data = new TimelineDateTimes(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));

      var moved = data.GetTimelineDateTimesBasedOnCenterAndScaleType(new DateTime(2024, 6, 1, 12, 0, 0), TimelineScaleType.Configurable2Hour);

      Assert.Equal(new DateTime(2024, 6, 1, 11, 0, 0), moved.StartDateTime);
      Assert.Equal(new DateTime(2024, 6, 1, 13, 0, 0), moved.EndDateTime);
      Assert.Equal(data.DataTimeRange, moved.DataTimeRange);
    }

    // The calendar units are no view span of their own.
    [Fact]
    public void GetTimelineDateTimesBasedOnCenterAndScaleType_RefusesACalendarUnit()
    {
      var data = new TimelineDateTimes(new DateTime(2024, 1, 1), new DateTime(2024, 1, 2), new DateTime(2024, 1, 1), new DateTime(2024, 1, 2));

      Assert.Throws<ArgumentOutOfRangeException>(() => data.GetTimelineDateTimesBasedOnCenterAndScaleType(new DateTime(2024, 1, 1), TimelineScaleType.Day));
    }

    // A week runs from its first day to one tick before the next week's.
    [Fact]
    public void LastDayOfWeek_EndsOneTickBeforeTheNextWeek()
    {
      var wednesday = new DateTime(2024, 5, 15, 9, 30, 0);

      Assert.Equal(new DateTime(2024, 5, 12), wednesday.FirstDayOfWeek(DayOfWeek.Sunday));
      Assert.Equal(new DateTime(2024, 5, 19).AddTicks(-1), wednesday.LastDayOfWeek(DayOfWeek.Sunday));
    }

    // One minute back from an afternoon time stays in the same hour and drops the seconds.
    [Fact]
    public void SubtractMinuteWithErrorHandling_KeepsTheHour()
    {
      Assert.Equal(new DateTime(2024, 5, 15, 15, 29, 0), new DateTime(2024, 5, 15, 15, 30, 20).SubtractMinuteWithErrorHandling());
    }
  }
}
