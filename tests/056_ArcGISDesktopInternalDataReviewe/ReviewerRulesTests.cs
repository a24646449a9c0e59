using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using Xunit;

namespace Tests.ArcGISDesktopDataReviewer
{
  // The rules pane turns the validation rules saved in a map into rule view models, and marks a rule
  // that repeats another (same check, same layers) as a duplicate.
  public class ReviewerRulesTests
  {
    private static CIMRuleLayerDescription Layer(string uri, string definitionExpression = "") =>
      new CIMRuleLayerDescription() { LayerURI = uri, DefinitionExpression = definitionExpression };

    [Fact]
    public void SavedRulesComeBackAsTheViewModelsOfTheirKind()
    {
      Assert.IsType<CutbacksRuleVM>(ReviewerRulesUtilities.CreateNewReviewerRuleVM<object>(new CIMCutbacksRule()));
      Assert.IsType<QueryAttributesRuleVM>(ReviewerRulesUtilities.CreateNewReviewerRuleVM<object>(
        new CIMReviewerSimpleValidationRule() { RuleType = ReviewerSimpleValidationRuleType.QueryAttributes }));
      Assert.IsType<InvalidGeometryRuleVM>(ReviewerRulesUtilities.CreateNewReviewerRuleVM<object>(
        new CIMReviewerSimpleValidationRule() { RuleType = ReviewerSimpleValidationRuleType.InvalidGeometry }));
    }

    [Fact]
    public void RuleOnTheSameLayersInAnotherOrderIsADuplicate()
    {
      var rule = new CutbacksRuleVM(new CIMCutbacksRule() { MinAngle = 15, ParticipatingLayers = new[] { Layer("CIMPATH=map/roads.xml"), Layer("CIMPATH=map/rivers.xml") } });
      var same = new CutbacksRuleVM(new CIMCutbacksRule() { MinAngle = 15, ParticipatingLayers = new[] { Layer("CIMPATH=map/rivers.xml"), Layer("CIMPATH=map/roads.xml") } });

      Assert.Equal(0, rule.CompareTo(same));
    }

    [Fact]
    public void RuleOnALayerWithAnotherDefinitionExpressionIsNoDuplicate()
    {
      var rule = new CutbacksRuleVM(new CIMCutbacksRule() { MinAngle = 15, ParticipatingLayers = new[] { Layer("CIMPATH=map/roads.xml") } });
      var filtered = new CutbacksRuleVM(new CIMCutbacksRule() { MinAngle = 15, ParticipatingLayers = new[] { Layer("CIMPATH=map/roads.xml", "TYPE = 2") } });
      var fewer = new CutbacksRuleVM(new CIMCutbacksRule() { MinAngle = 15, ParticipatingLayers = new CIMRuleLayerDescription[0] });

      Assert.Equal(1, rule.CompareTo(filtered));
      Assert.Equal(1, rule.CompareTo(fewer));
    }
  }
}
