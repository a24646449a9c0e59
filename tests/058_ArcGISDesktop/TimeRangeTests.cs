/*
 * Checks TimeRange.OffsetDateTime with calendar and fixed-length units, and at the upper end of
 * DateTime.
 */
using System;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class TimeRangeTests
  {
    [Fact]
    public void CalendarUnitsMoveTheCalendarAndOtherUnitsAFixedTime()
    {
      var endOfJanuary = new DateTime(2020, 1, 31, 12, 0, 0);
      // Jan 31 plus one month lands on Feb 29, because 2020 is a leap year and February has no
      // 31st.
      Assert.Equal(new DateTime(2020, 2, 29, 12, 0, 0), TimeRange.OffsetDateTime(endOfJanuary, new TimeDelta(1, TimeUnit.Months)));
      Assert.Equal(new DateTime(2030, 1, 31, 12, 0, 0), TimeRange.OffsetDateTime(endOfJanuary, new TimeDelta(1, TimeUnit.Decades)));
      // Minus 1.5 days is 36 hours, so noon on Jan 31 becomes midnight on Jan 30.
      Assert.Equal(new DateTime(2020, 1, 30, 0, 0, 0), TimeRange.OffsetDateTime(endOfJanuary, new TimeDelta(-1.5, TimeUnit.Days)));
    }

    [Fact]
    public void AnOffsetPastTheLastDateIsClampedOrLeftOut()
    {
      var date = new DateTime(9999, 6, 1);
      // Two years past 9999 run beyond DateTime. By default the result is MaxValue; with false the
      // date comes back unchanged.
      Assert.Equal(DateTime.MaxValue, TimeRange.OffsetDateTime(date, new TimeDelta(2, TimeUnit.Years)));
      Assert.Equal(date, TimeRange.OffsetDateTime(date, new TimeDelta(2, TimeUnit.Years), false));
    }
  }
}
