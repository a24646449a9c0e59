using System;
using ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class TimeSliderViewModelTests
  {
    [Fact]
    public void DatesBefore1899RunForwardOnTheSlider()
    {
      var slider = new TimeSliderViewModel();
      // -0.75 on the slider is 1899-12-29 06:00, which as a date is -1.25 (day -1, then a quarter day forward).
      slider.SliderStartTime = -0.75;
      Assert.Equal(-1.25, slider.StartTime);
      Assert.Equal(new DateTime(1899, 12, 29, 6, 0, 0), DateTime.FromOADate(slider.StartTime));

      // 18:00 of the same day is later on the slider, though as a date (-1.75) it is smaller.
      slider.EndTime = -1.75;
      Assert.True(slider.SliderEndTime > slider.SliderStartTime);
    }

    [Fact]
    public void TheTimeExtentLeavesOutTheEndNotInUse()
    {
      var slider = new TimeSliderViewModel { UseEndTime = false };
      slider.StartTime = new DateTime(2020, 1, 1).ToOADate();

      var extent = slider.CurrentTimeExtent;
      Assert.True(extent.StartTimeSpecified);
      Assert.Equal(new DateTime(2020, 1, 1), extent.StartTime);
      Assert.False(extent.EndTimeSpecified);
    }
  }
}
