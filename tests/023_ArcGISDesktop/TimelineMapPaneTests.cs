using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class TimelineMapPaneTests
  {
    // Job: a timeline pane saved with the project opens again on the same timeline, and keeps the one it shows when saved anew.
    [Fact]
    public void ViewState_KeepsTheTimelineThePaneShows()
    {
      var saved = new CIMGenericView
      {
        ViewType = TimelineMapPaneViewModel.PaneId,
        ViewableObjectPath = "CIMPATH=map/map.json",
        ViewProperties = new Dictionary<string, object> { ["MAPURI"] = "CIMPATH=map/map.json", ["TimelineUriKey"] = "CIMPATH=timeline/a.json" }
      };

      var pane = new TimelineMapPaneViewModel(saved);
      Assert.Equal("CIMPATH=timeline/a.json", pane.TimelineUri);

      pane.TimelineUri = "CIMPATH=timeline/b.json";
      Assert.Equal("CIMPATH=timeline/b.json", ((CIMGenericView)pane.ViewState).ViewProperties["TimelineUriKey"]);
    }
  }
}
