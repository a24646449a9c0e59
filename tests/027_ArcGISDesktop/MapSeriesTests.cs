using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using Xunit;

namespace Tests.Layouts
{
  // A layout's map series as the engine hands it on (the series changed, then its pages listed anew): the previous and
  // next page numbers where the current page is not among the pages give no page instead of reading past the array.
  public class MapSeriesTests
  {
    private static Layout LayoutWithBookmarkSeries(long currentPageID, long[] pageIDs, string[] pageNumbers)
    {
      var layout = new Layout("CIMPATH=layout/layout.xml", 1);
      layout.Init(new CIMLayout { Name = "Layout", Page = new CIMPage(), Elements = new CIMElement[0] });
      layout.OnMapSeriesChanged(new CIMBookmarkMapSeries());
      layout.OnMapSeriesRefreshed(currentPageID, pageIDs, pageNumbers, pageNumbers, new string[pageIDs.Length]);
      return layout;
    }

    [Fact]
    public Task PreviousPageOfACurrentPageNotInTheSeriesIsNone() => QueuedTask.Run(() =>
    {
      var layout = LayoutWithBookmarkSeries(0, new long[] { 1, 2 }, new[] { "1", "2" });

      Assert.Null(layout.MapSeries.PreviousPageNumber);
    });

    [Fact]
    public Task NextPageOfASeriesWithoutPagesIsNone() => QueuedTask.Run(() =>
    {
      var layout = LayoutWithBookmarkSeries(0, new long[0], new string[0]);

      Assert.Null(layout.MapSeries.NextPageNumber);
    });
  }
}
