/*
 * Feeds per-map-member time ranges into the timeline pane through UpdateTimeRangeDictionary and
 * checks how the clear-and-reset flag chooses between merging and replacing. Without the flag, new
 * ranges join the key's set; with it, every earlier key is dropped first.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class TimelineSelectionTimeRangesTests
  {
    // Job: the timeline pane keeps the time ranges of its timeline's selection by map member, a new selection replacing the kept ones.
    [Fact]
    public void UpdateTimeRangeDictionary_KeepsTheSelectionsTimeRanges()
    {
      var pane = new TimelineMapPaneViewModel(new CIMGenericView { ViewType = TimelineMapPaneViewModel.PaneId });
      var january = new TimeRange(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
      var march = new TimeRange(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));

      pane.UpdateTimeRangeDictionary(new() { ["layerA"] = [january] }, convert2GregCalAsNecessary: true, clearAndResetOriginalTimeRangeCache: true);
      // Without clearing, March joins January in layerA's set rather than replacing it.
      pane.UpdateTimeRangeDictionary(new() { ["layerA"] = [march] }, convert2GregCalAsNecessary: true, clearAndResetOriginalTimeRangeCache: false);
      Assert.Equal(new HashSet<TimeRange> { january, march }, pane.TimeRangeDictionary["layerA"]);

      // Clearing drops layerA entirely, even though the new selection names only layerB.
      pane.UpdateTimeRangeDictionary(new() { ["layerB"] = [march] }, convert2GregCalAsNecessary: true, clearAndResetOriginalTimeRangeCache: true);
      Assert.False(pane.TimeRangeDictionary.ContainsKey("layerA"));
      Assert.Equal(new HashSet<TimeRange> { march }, pane.TimeRangeDictionary["layerB"]);
    }
  }
}
