/*
 * Builds reviewer rule view models and a table description directly, then reads back what they
 * write into their check parameters and which checks they offer. Each rule gets a fresh workspace
 * view model and a table name. Its property setters must update CheckParameters.Parameters,
 * ErrorNumber and the category together. The ignored-field tests change a rule only through
 * ReviewerFieldItemViewModel.IsChecked, so the item's setter is what edits the rule's comma list.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomExtensions;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ReviewerAttributeRulesTests
  {
    // Job: a new closes-on-self constraint rule keeps its search goal in its check parameters, with the matching error.
    [Fact]
    public void TheClosesOnSelfRuleWritesItsSearchGoalAndError()
    {
      // No property is set before the first asserts, so the constructor alone must seed the
      // parameters.
      var rule = new PolylineOrPathClosesOnSelfRuleViewModel(AttributeRuleType.Constraint, new WorkspaceViewModel(), "Roads");

      Assert.Equal("closed", rule.CheckParameters.Parameters["searchgoal"]);
      // The rule type is stored as its int value, not as the enum.
      Assert.Equal((int)ReviewerRuleType.PolylineOrPathClosesOnSelfRule, rule.CheckParameters.Parameters["ReviewerRuleType"]);
      // The error number follows the search goal: 185 with the default closed goal here, and 396
      // after the switch to unclosed below.
      Assert.Equal(185L, rule.ErrorNumber);
      Assert.Equal(6L, rule.AttributeRuleCategory);

      // Setting the goal rewrites the lowercase parameter string and the error number in one step.
      rule.SearchGoal = PolylineOrPathClosesOnSelfRuleSearchGoal.Unclosed;

      Assert.Equal("unclosed", rule.CheckParameters.Parameters["searchgoal"]);
      Assert.Equal(396L, rule.ErrorNumber);
    }

    // Job: checking and unchecking fields of the unnecessary polygon boundaries rule keeps its list of ignored fields.
    [Fact]
    public void TheBoundariesRuleKeepsTheCheckedFieldsAsIgnoredAttributes()
    {
      var rule = new UnnecessaryPolygonBoundariesRuleViewModel(AttributeRuleType.Validation, new WorkspaceViewModel(), "Parcels");
      // A field item takes the rule in its constructor, and checking the item writes into that
      // rule.
      var owner = new ReviewerFieldItemViewModel(rule) { Name = "OWNER" };
      var zone = new ReviewerFieldItemViewModel(rule) { Name = "ZONE" };

      owner.IsChecked = true;
      zone.IsChecked = true;
      // Names are joined with commas and no spaces, in the order they were checked, and the same
      // string is copied into the ignoreattributes parameter.
      Assert.Equal("OWNER,ZONE", rule.IgnoreAttributes);
      Assert.Equal("OWNER,ZONE", rule.CheckParameters.Parameters["ignoreattributes"]);

      // Unchecking removes the name together with its separator, leaving no leading comma.
      owner.IsChecked = false;
      Assert.Equal("ZONE", rule.IgnoreAttributes);
      // This validation rule reports category 9, while the constraint rule above reports 6.
      Assert.Equal(9L, rule.AttributeRuleCategory);
    }

    // Unchecking a field whose name ends another listed name removes only that field.
    [Fact]
    public void UncheckingAFieldLeavesALongerNameEndingInItWhole()
    {
      var rule = new UnnecessaryPolygonBoundariesRuleViewModel(AttributeRuleType.Validation, new WorkspaceViewModel(), "Parcels");
      var subzone = new ReviewerFieldItemViewModel(rule) { Name = "SUBZONE" };
      var zone = new ReviewerFieldItemViewModel(rule) { Name = "ZONE" };
      var owner = new ReviewerFieldItemViewModel(rule) { Name = "OWNER" };
      subzone.IsChecked = true;
      zone.IsChecked = true;
      owner.IsChecked = true;

      // ZONE is the tail of SUBZONE, so removal has to match whole comma-separated entries; a
      // plain substring removal would also cut the end of SUBZONE.
      zone.IsChecked = false;
      Assert.Equal("SUBZONE,OWNER", rule.IgnoreAttributes);
    }

    // Job: the reviewer checks a projected polygon table offers for constraint rules.
    [Fact]
    public void AProjectedPolygonTableOffersThePolygonConstraintChecks()
    {
      // Only the geometry type and the projected flag are set; the offered list follows from these
      // and the rule type.
      var table = new TableProperties { GeometryType = GeometryType.Polygon, IsPCS = true };

      // Assert.Equal compares the sequences element by element, so the order of the checks counts
      // as well as their membership.
      Assert.Equal(new[]
      {
        ReviewerRuleType.FeatureOnFeatureRule, ReviewerRuleType.CutbacksRule, ReviewerRuleType.EvaluatePartCountRule,
        ReviewerRuleType.EvaluateVertexCountRule, ReviewerRuleType.DuplicateVertexRule,
        ReviewerRuleType.UnnecessaryPolygonBoundariesRule, ReviewerRuleType.EvaluatePolygonPerimeterAreaRule
      }, table.GetSupportedChecks(AttributeRuleType.Constraint, false));
      // The same table offers nothing for validation rules when the last argument is false.
      Assert.Empty(table.GetSupportedChecks(AttributeRuleType.Validation, false));
    }
  }
}
