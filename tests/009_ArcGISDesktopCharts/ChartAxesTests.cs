/*
 * Tests how AxisOptions takes user-entered bounds and intervals and how WriteAxis copies them into
 * a CIMChartAxis, using a callback that counts redraw requests.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Charts.ViewModels;
using Xunit;

namespace Tests.Charts
{
  // The axes page: an axis's options as the user edits them, and as they are written into the chart's definition.
  public class ChartAxesTests
  {
    [Fact]
    public void UserBoundsAreWrittenIntoTheAxisAndTurnOffItsAutomaticBounds()
    {
      int redraws = 0;
      var options = new AxisOptions(null, (doNavigation, updateChart) => redraws++) { SetByViewModel = false };
      options.MaximumBound = 50;
      options.MinimumBound = 10;
      var axis = new CIMChartAxis { CalculateAutomaticMinimum = true, CalculateAutomaticMaximum = true, Minimum = 0.0, UseAutomaticInterval = true };

      ChartGenericAxesViewModel.WriteAxis(options, axis);

      // Two redraw requests are expected across the two bound assignments and the write.
      Assert.Equal(2, redraws);
      Assert.False(axis.CalculateAutomaticMinimum);
      Assert.False(axis.CalculateAutomaticMaximum);
      Assert.Equal(10.0, axis.Minimum);
      Assert.Equal(50.0, axis.Maximum);
      // The interval was never set, so its automatic flag survives the write.
      Assert.True(axis.UseAutomaticInterval);
    }

    [Fact]
    public void AUserMinimumNotBelowTheMaximumIsDropped()
    {
      var options = new AxisOptions(null, (doNavigation, updateChart) => { }) { SetByViewModel = false };
      options.MaximumBound = 10;
      // The minimum equals the maximum of 10, so it is rejected and the automatic minimum comes
      // back on.
      options.MinimumBound = 10;

      Assert.Null(options.MinimumBound);
      Assert.True(options.CalculateAutomaticMin);
    }

    [Fact]
    public void AnIntervalGivingMoreThanAHundredTicksIsAnErrorAndIsNotWritten()
    {
      var options = new AxisOptions(null, (doNavigation, updateChart) => { }) { SetByViewModel = false };
      options.MinimumBound = 0;
      options.MaximumBound = 1000;
      // (1000 - 0) / 5 gives 200 ticks, more than a hundred, so this interval is expected to be
      // flagged.
      options.Interval = 5;
      var axis = new CIMChartAxis { Interval = 100 };

      ChartGenericAxesViewModel.WriteAxis(options, axis);

      Assert.True(options.IntervalError);
      // The rejected interval leaves the axis's existing value of 100 in place.
      Assert.Equal(100, axis.Interval);
    }
  }
}
