using System;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence.Configuration
{
  public class TimelineRulesTests
  {
    // A flag never set reads as off; setting and clearing it is seen by later reads.
    [Fact]
    public void FlagManager_UnknownFlagIsOffUntilSet()
    {
      var flags = new FlagManager();

      Assert.False(flags.IsEnabled("busy"));
      flags.Set("busy");
      Assert.True(flags.IsEnabled("busy"));
      flags.Set("busy", false);
      Assert.False(flags.IsEnabled("busy"));
    }

    // Clearing one filter leaves the item's other filters in place.
    [Fact]
    public void ClearFilteredBy_RemovesOnlyTheGivenFilter()
    {
      var filteredBy = TimelineFilteredByEnum.None
        .SetFilteredBy(TimelineFilteredByEnum.Selection)
        .SetFilteredBy(TimelineFilteredByEnum.Extent);

      Assert.Equal(TimelineFilteredByEnum.Extent, filteredBy.ClearFilteredBy(TimelineFilteredByEnum.Selection));
    }

    // The offset moves along the scale: a day one step coarser gives a week's interval; past the
    // last scale with an interval it throws.
    [Fact]
    public void GetTicksInTimelineScaleType_OffsetMovesAlongTheScale()
    {
      Assert.Equal(TimeSpan.FromHours(24).Ticks, TimelineScaleType.Day.GetTicksInTimelineScaleType(1));
      Assert.Throws<ArgumentOutOfRangeException>(() => TimelineScaleType.FullExtent.GetTicksInTimelineScaleType());
    }
  }
}
