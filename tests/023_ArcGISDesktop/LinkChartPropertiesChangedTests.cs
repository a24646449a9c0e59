using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class LinkChartPropertiesChangedTests
  {
    // The chart an event is about is the one whose URI and changed property stand at the same index.
    [Fact]
    public void GetLinkChartWithHint_MatchesTheUriAndPropertyAtTheSameIndex()
    {
      var a = new LinkChart { URI = "CIMPATH=linkchart/a.json" };
      var b = new LinkChart { URI = "CIMPATH=linkchart/b.json" };
      var args = new LinkChartPropertiesChangedEventArgs(new[] { a, b }, new[] { LinkChartProperty.GraphMLURI, LinkChartProperty.LayoutAlgorithm });

      Assert.Same(b, args.GetLinkChartWithHint(b.URI, LinkChartProperty.LayoutAlgorithm));
      Assert.Null(args.GetLinkChartWithHint(a.URI, LinkChartProperty.LayoutAlgorithm));
      Assert.Null(args.GetLinkChartWithHint(" ", LinkChartProperty.GraphMLURI));
    }
  }
}
