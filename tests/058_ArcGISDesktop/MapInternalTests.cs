using System;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MapInternalTests
  {
    private static T Named<T>(T member, string name, string uri) where T : MapMember
    {
      member.Name = name;
      member.URI = uri;
      return member;
    }

    // Job: a map's link charts and timelines found by name or URI (as new ones get a free name).
    [Fact]
    public void LinkChartsAndTimelinesAreFoundByNameOrURI()
    {
      var map = new Map();
      var chart = Named(new LinkChart(), "Link Chart", "CIMPATH=map/linkchart1.json");
      var timeline = Named(new Timeline(), "Timeline", "CIMPATH=map/timeline1.json");
      map.InternalLinkCharts.Add(chart);
      map.InternalTimelines.Add(timeline);
      IInternalMap internalMap = map;

      Assert.Equal(new[] { chart }, map.FindLinkCharts("Link Chart"));
      Assert.Equal(new[] { chart }, map.FindLinkCharts("CIMPATH=map/linkchart1.json"));
      Assert.Empty(map.FindLinkCharts("Link Chart 2"));
      Assert.Same(timeline, internalMap.FindTimeline("CIMPATH=map/timeline1.json"));
      Assert.Null(internalMap.FindLinkChart("CIMPATH=map/linkchart2.json"));
      Assert.Throws<ArgumentException>(() => internalMap.FindLinkChart(""));
    }

    // Job: a link chart filter's value set follows the updates the engine sends; one with no values keeps it.
    [Fact]
    public void AFilterValueSetUpdateWithNoValuesKeepsTheSet()
    {
      var filter = new LinkChartPropertyFilter(new LinkChartFilterGroup(new LinkChart()));
      filter.UpdateProperty(LinkChartFilterProperty.ValueSet, new[] { "a", "b" });
      filter.UpdateProperty(LinkChartFilterProperty.ValueSet, null);
      Assert.Equal(new[] { "a", "b" }, filter.ValueSetCollection);
    }
  }
}
