using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ValencyAttributeRuleTests
  {
    // Job: the valency rule that its view makes writes the valency directions, the coverage box and the missing point search
    // to the rule's check parameters, as a valency check.
    [Fact]
    public void TheValencyRuleWritesItsDirectionsToTheRule()
    {
      var rule = new ValencyAttributeRuleViewModel();

      rule.ValencyInDirection = 2;
      rule.ValencyOutDirection = 1;
      rule.ValencyRuleType = true;
      rule.ValencyCoverage = 3;
      rule.SearchOnlyMissing = true;

      var parameters = rule.CheckParameters.Parameters;
      Assert.Equal(2, parameters["valencyin"]);
      Assert.Equal(1, parameters["valencyout"]);
      Assert.Equal(3, parameters["valencycoverage"]);
      Assert.Equal(true, parameters["isonebox"]);
      Assert.True(rule.IsOneBox);
      Assert.Equal(true, parameters["searchonlymissing"]);
      Assert.Equal((int)ReviewerRuleType.ValencyRule, parameters["ReviewerRuleType"]);
    }
  }
}
