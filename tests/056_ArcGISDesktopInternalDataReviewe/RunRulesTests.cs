using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataReviewer;
using Xunit;

namespace Tests.ArcGISDesktopDataReviewer
{
  // The run rules command runs the reviewer rules whose layers stand in the map, and offers attribute and spatial
  // validation by the kinds of those rules.
  public class RunRulesTests
  {
    private static CIMRuleLayerDescription[] On(string uri) => new[] { new CIMRuleLayerDescription() { LayerURI = uri } };

    // Job: of a map's saved rules, only the reviewer rules on its own layers are run, and their kinds are told apart.
    [Fact]
    public void OnlyRulesOnTheMapsLayersRunAndTheirKindsAreTold()
    {
      CIMValidationRule[] saved =
      {
        new CIMDomainRule() { RuleID = "{1}", ParticipatingLayers = On("CIMPATH=map/roads.xml") },
        new CIMDuplicateFeatureRule() { RuleID = "{2}", ParticipatingLayers = On("CIMPATH=map/ROADS.xml") },
        new CIMSubtypeRule() { RuleID = "{3}", ParticipatingLayers = On("CIMPATH=map/gone.xml") },
      };

      var rules = DataReviewerModule.GetReviewerRulesOnMembers(saved, new[] { "CIMPATH=map/roads.xml", null });

      Assert.Equal(new[] { "{1}", "{2}" }, rules.Select(rule => rule.RuleID));
      Assert.Equal(new[] { ServiceContracts.runRuleTypes.Attribute, ServiceContracts.runRuleTypes.Spatial },
                   DataReviewerModule.GetUniqueRuleTypeCategory(rules));
    }

    [Fact]
    public void ValidResultWithoutMessageFormatsAndEqualsNothingElse()
    {
      var valid = new ArcGIS.Desktop.Internal.DataReviewer.ValidationResult() { IsValid = true };

      Assert.Equal("True,", valid.ToString());
      Assert.False(valid.Equals(null));
    }
  }
}
