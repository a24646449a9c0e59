using System;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The Set Time dialog's choice becomes the time range the map view shows.
  public class SetTimeTests
  {
    [Fact]
    public void SpecificRangeEndingBeforeItStartsIsRefused()
    {
      var dialog = new SetTimeViewModel { IsCurrentDate = false, IsSpecificDateRange = true, StartDate = new DateTime(2020, 6, 1), EndDate = new DateTime(2020, 1, 1) };

      Assert.Null(dialog.GetTimeRange(out string error));
      Assert.Equal(SetTimeRes.SetTimeInvalidDateRange, error);

      dialog.EndDate = new DateTime(2021, 1, 1);
      var range = dialog.GetTimeRange(out error);
      Assert.Null(error);
      Assert.Equal(new DateTime(2020, 6, 1), range.Start);
    }
  }
}
