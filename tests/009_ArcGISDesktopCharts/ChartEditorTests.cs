using System.Threading.Tasks;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.Charts
{
  // A chart's editor in the chart properties pane, made for the chart of a table as the pane makes it.
  // (The pie chart's: its pages read nothing from the chart's definition, which the axes and guides pages read through the framework.)
  public class ChartEditorTests
  {
    [Fact]
    public async Task AnEditorIsReadyOnlyOnceItsTablesSourceIsConnected()
    {
      var table = new StandaloneTable { URI = "CIMPATH=map/table.json" };
      var chart = new Chart(table.URI, "Chart 1");

      table._connectionStatus = ConnectionStatus.Broken;
      var editor = new PieChartViewModel(table, chart);
      await editor.InitializeAsync();
      Assert.False(editor.ViewModelInitialized);

      table._connectionStatus = ConnectionStatus.Connected;
      await editor.InitializeAsync();
      Assert.True(editor.ViewModelInitialized);
    }

    // Job: the user resets the profile graph's vertical exaggeration before its axes page has loaded the chart; the
    // command does nothing instead of throwing.
    [Fact]
    public void ResettingTheExaggerationBeforeTheAxesPageLoadedDoesNothing()
    {
      var table = new StandaloneTable { URI = "CIMPATH=map/table.json" };
      var page = new ProfileGraphAxesViewModel(table, new Chart(table.URI, "Chart 1"));

      page.OnResetVerticalExaggeration.Execute(null);

      Assert.Null(page.VerticalExaggeration);
    }
  }
}
