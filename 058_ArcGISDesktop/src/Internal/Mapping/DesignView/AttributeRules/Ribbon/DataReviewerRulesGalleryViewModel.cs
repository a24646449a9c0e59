using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomExtensions;
using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.Ribbon
{
  /// <summary>
  /// A gallery of the reviewer checks that the active attribute rules pane's table supports, one item a check, for the rule
  /// types it is made with (the flags follow AttributeRuleType's first four members: calculation, constraint, validation, all).
  /// </summary>
  internal abstract class DataReviewerRulesGalleryViewModel : Gallery
  {
    private readonly List<AttributeRuleType> _ruleTypes = new List<AttributeRuleType>();

    protected DataReviewerRulesGalleryViewModel(bool calculation, bool constraint, bool validation, bool all)
    {
      if (calculation || all)
        _ruleTypes.Add(AttributeRuleType.Calculation);
      if (constraint || all)
        _ruleTypes.Add(AttributeRuleType.Constraint);
      if (validation || all)
        _ruleTypes.Add(AttributeRuleType.Validation);
    }

    /// <summary>Lists the checks of the active attribute rules pane's table (none when no such pane is active).</summary>
    protected Task InitializeAsync()
    {
      Clear();
      if (FrameworkApplication.Panes?.ActivePane is AttributeRulesPaneViewModel pane)
      {
        foreach (var ruleType in _ruleTypes)
          foreach (var reviewerRuleType in pane.SourceTableProperties.GetSupportedChecks(ruleType, true))
            Add(new DataReviewerRulesGalleryItem(ruleType, reviewerRuleType));
      }
      return Task.CompletedTask;
    }
  }

  /// <summary>A reviewer check of the gallery, for a rule type.</summary>
  internal class DataReviewerRulesGalleryItem : GalleryItem
  {
    public DataReviewerRulesGalleryItem(AttributeRuleType ruleType, ReviewerRuleType reviewerRuleType) : base(reviewerRuleType.ToString())
    {
      RuleType = ruleType;
      ReviewerRuleType = reviewerRuleType;
    }

    public AttributeRuleType RuleType { get; }

    public ReviewerRuleType ReviewerRuleType { get; }
  }
}
