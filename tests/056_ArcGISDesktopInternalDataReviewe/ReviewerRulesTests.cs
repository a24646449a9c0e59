using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;
using System.Reflection;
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

    // Job: the rules saved in a map definition (written and read back as XML) come back as the pane's
    // rule view models of their kind; a simple rule by its rule type.
    [Fact]
    public void RulesSavedInTheMapComeBackAsTheViewModelsOfTheirKind()
    {
      var cim = new CIMMap
      {
        URI = "CIMPATH=map/map.xml",
        ValidationRules = new CIMValidationRule[]
        {
          new CIMCutbacksRule() { RuleID = "{1}", MinAngle = 15, ParticipatingLayers = new[] { Layer("CIMPATH=map/roads.xml") } },
          new CIMReviewerSimpleValidationRule() { RuleID = "{2}", RuleType = ReviewerSimpleValidationRuleType.QueryAttributes },
          new CIMReviewerSimpleValidationRule() { RuleID = "{3}", RuleType = ReviewerSimpleValidationRuleType.InvalidGeometry },
        },
      };
      var definition = XmlUtil.DeserializeCIMObject(cim.ToXml()) as CIMMap;

      Assert.Equal(3, definition.ValidationRules.Length);
      var cutbacks = Assert.IsType<CutbacksRuleVM>(ReviewerRulesUtilities.CreateNewReviewerRuleVM<object>(definition.ValidationRules[0]));
      Assert.Equal(15, cutbacks.MinAngle);
      Assert.Equal("CIMPATH=map/roads.xml", Assert.Single(cutbacks.ParticipatingLayers).LayerURI);
      Assert.IsType<QueryAttributesRuleVM>(ReviewerRulesUtilities.CreateNewReviewerRuleVM<object>(definition.ValidationRules[1]));
      Assert.IsType<InvalidGeometryRuleVM>(ReviewerRulesUtilities.CreateNewReviewerRuleVM<object>(definition.ValidationRules[2]));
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

    // Job: a saved feature on feature rule comes back as its view model; it can run only with its primary and secondary
    // layers, and a rule with another spatial relationship is no duplicate.
    [Fact]
    public void SavedFeatureOnFeatureRuleComesBackRunnableOnlyWithBothLayers()
    {
      var saved = new CIMFeatureOnFeatureRule() { ParticipatingLayers = new[] { Layer("CIMPATH=map/roads.xml") }, SecondaryLayers = new[] { Layer("CIMPATH=map/rivers.xml") } };
      var noSecondary = new FeatureOnFeatureRuleVM(new CIMFeatureOnFeatureRule() { ParticipatingLayers = new[] { Layer("CIMPATH=map/roads.xml") } });
      var otherRelation = new FeatureOnFeatureRuleVM(new CIMFeatureOnFeatureRule()
      {
        ParticipatingLayers = new[] { Layer("CIMPATH=map/roads.xml") }, SecondaryLayers = new[] { Layer("CIMPATH=map/rivers.xml") },
        SpatialRelationship = esriSpatialRelEnum.esriSpatialRelTouches,
      });

      var rule = Assert.IsType<FeatureOnFeatureRuleVM>(ReviewerRulesUtilities.CreateNewReviewerRuleVM<object>(saved));

      Assert.True(rule.IsRuleValid);
      Assert.False(noSecondary.IsRuleValid);
      Assert.Equal(0, rule.CompareTo(new FeatureOnFeatureRuleVM(new CIMFeatureOnFeatureRule() { ParticipatingLayers = saved.ParticipatingLayers, SecondaryLayers = saved.SecondaryLayers })));
      Assert.Equal(1, rule.CompareTo(otherRelation));
    }

    [Fact]
    public void DuplicateFeatureRulesComparingTheSameFieldsAreDuplicates()
    {
      var rule = new DuplicateFeatureRuleVM(new CIMDuplicateFeatureRule() { FieldsToCompare = new[] { "NAME" }, ParticipatingLayers = new[] { Layer("CIMPATH=map/roads.xml") } });
      var same = new DuplicateFeatureRuleVM(new CIMDuplicateFeatureRule() { FieldsToCompare = new[] { "NAME" }, ParticipatingLayers = new[] { Layer("CIMPATH=map/roads.xml") } });

      Assert.Equal(0, rule.CompareTo(same));
    }

    // Job: a perimeter check on segments reports its findings under codes of its own, not those of the
    // parts perimeter check.
    [Fact]
    public void SegmentsPerimeterFindingsHaveTheirOwnCode()
    {
      var lookup = typeof(ReviewerRulesUtilities).GetMethod("GetEvaluatePolygonPerimeterAreaErrorParameters", BindingFlags.NonPublic | BindingFlags.Static);
      (string Key, int Index) Code(string basis) => ((string, int))lookup.Invoke(null, new object[]
      {
        new Dictionary<string, string> { ["polygonevaluationtype"] = "evaluateperimeter", ["polygonevaluationgeometry"] = basis, ["evaluationgoal"] = ReviewerRulesUtilities.EVALUATE_OPERATOR_LT },
      });

      Assert.Equal(142, Code(ReviewerRulesUtilities.PARTS).Index);
      Assert.Equal(132, Code(ReviewerRulesUtilities.SEGMENTS).Index);
    }
  }
}
