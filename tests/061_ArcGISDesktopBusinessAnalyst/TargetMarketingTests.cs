using ArcGIS.Desktop.BusinessAnalyst.BusinessListings.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class TargetMarketingTests
  {
    [Theory]
    [InlineData(90, 5, FourQuadrantType.Monitor)]
    [InlineData(90, 20, FourQuadrantType.Developmental)]
    [InlineData(120, 5, FourQuadrantType.Niche)]
    [InlineData(100, 10, FourQuadrantType.Core)]
    public void SegmentFallsInTheQuadrantOfItsIndexAndComposition(double index, double composition, FourQuadrantType expected)
    {
      var segment = new Segment { Index = index, Composition = composition };
      segment.DefineType(100, 10);
      Assert.Equal(expected, segment.Type);
    }

    [Fact]
    public void SearchExtentMenuKeepsItsExtentWhenTheSelectionIsCleared()
    {
      var menu = new SearchExtentMenuViewModel();
      menu.SelectedExtent = SearchExtentItem.NotLimitedExtent;
      menu.SelectedExtent = null;
      Assert.Same(SearchExtentItem.NotLimitedExtent, menu.SelectedExtent);
    }
  }
}
