using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataEngineering;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.DataEngineering
{
  public class StatisticsPaneTests
  {
    // Job: the statistics pane of a table in the map answers for that table (the galleries and menus offer a
    // table's tools), and the grid menu's hide and freeze commands are kept in the pane's view: a hidden column
    // stays hidden, freezing twice unfreezes.
    [Fact]
    public void ThePaneAnswersForItsTableAndKeepsItsColumnChoicesInItsView()
    {
      var map = new Map();
      var table = new StandaloneTable { URI = "CIMPATH=map/parcels.json" };
      map.InternalStandaloneTables.Add(table);
      var view = new CIMDataEngineeringView { ViewableObjectPath = table.URI };
      var pane = new OutlineStatisticsViewModel(view, map);

      Assert.Same(table, pane.GetMapMember());
      Assert.True(pane.IsTable);
      Assert.False(pane.IsFromRaster);

      pane.HideColumn("Mean");
      pane.FreezeColumn("Mean");
      pane.FreezeColumn("Skewness");
      pane.FreezeColumn("Skewness");

      Assert.Equal(new[] { ("Mean", false, true), ("Skewness", true, false) }, view.Columns.Select(c => (c.Name, c.IsVisible, c.IsFrozen)));
    }
  }
}
