using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class TopologyRuleNameTests
  {
    // Job: the topology layer's errors page names each rule from the number its errors table holds.
    [Fact]
    public void RuleNumbersBecomeRuleNamesAndOthersStayAsGiven()
    {
      Assert.Equal(TopologyLayerRes.Area_MustNotHaveGaps, TopologyRuleNameGenerator.RuleTypeToName("1"));
      Assert.Equal(TopologyLayerRes.LineLine_MustNotIntersectOrTouchInteriorWith, TopologyRuleNameGenerator.RuleTypeToName("46"));
      // The cluster tolerance rule has no name of its own; an unreadable value is shown as it came.
      Assert.Equal("0", TopologyRuleNameGenerator.RuleTypeToName("0"));
      Assert.Equal("", TopologyRuleNameGenerator.RuleTypeToName(""));
    }
  }
}
