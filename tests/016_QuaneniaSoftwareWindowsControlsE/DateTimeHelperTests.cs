using System;
using QuaneniaSoftware.Windows.Controls.Editors;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;
using Xunit;

namespace Tests.QuaneniaSoftwareWindowsControlsE
{
  public class DateTimeHelperTests
  {
    // A calendar widens its upper bound to the end of the shown period; in the last period of the
    // DateTime range that end is its final day.
    [Fact]
    public void MaximumForViewMode_InTheLastPeriod_IsTheLastDay()
    {
      var lastDay = new DateTime(9999, 12, 31);
      foreach (var viewMode in new[] { MonthCalendarViewMode.Month, MonthCalendarViewMode.Year, MonthCalendarViewMode.Decade, MonthCalendarViewMode.Century })
        Assert.Equal(lastDay, DateTimeHelper.GetMaximumForViewMode(viewMode, new DateTime(9999, 12, 15)));
    }
  }
}
