/*
 * Clicks the centrality grid's sort header repeatedly and checks the direction each click gives.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class CentralitySortTests
  {
    [Fact]
    public async System.Threading.Tasks.Task AHeaderClickCyclesTheCentralityColumnAscendingDescendingUnsortedAndANewColumnStartsOver()
    {
      var pane = new CentralityViewModel(null, null);

      // On the same column, clicks give ascending, then descending, then null for unsorted.
      Assert.Equal(ListSortDirection.Ascending, await pane.PerformSortAsync("Degree", true));
      Assert.Equal(ListSortDirection.Descending, await pane.PerformSortAsync("Degree", true));
      Assert.Null(await pane.PerformSortAsync("Degree", true));
      // Pagerank, passed false, starts at descending and becomes the sort member.
      Assert.Equal(ListSortDirection.Descending, await pane.PerformSortAsync("Pagerank", false));
      Assert.Equal("Pagerank", pane.ListSortInfo.SortMember);
    }
  }
}
