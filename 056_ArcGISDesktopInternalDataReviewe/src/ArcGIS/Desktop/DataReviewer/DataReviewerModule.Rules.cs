using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;

namespace ArcGIS.Desktop.DataReviewer
{
  /// <summary>
  /// The new rules gallery of the rules pane: one item a rule type, each adding a new rule of its type to the
  /// active rules pane as an undoable operation (feature on feature has no rule view model of this family, so its
  /// item adds nothing).
  /// </summary>
  internal sealed partial class DataReviewerModule
  {
    private GalleryItem _newCutbacksRuleGI, _newDomainRuleGI, _newDuplicateFeatureRuleGI, _newEventOnEventRuleGI, _newFeatureOnFeatureRuleGI,
      _newInvalidEventRuleGI, _newInvalidGeometryRuleGI, _newMonotonicityRuleGI, _newQueryAttributesRuleGI, _newSubtypeRuleGI;

    internal GalleryItem NewCutbacksRuleGI => _newCutbacksRuleGI ??= NewRuleGalleryItem(RevRuleType.CutbacksCheck, () => new CIMCutbacksRule());
    internal GalleryItem NewDomainRuleGI => _newDomainRuleGI ??= NewRuleGalleryItem(RevRuleType.DomainCheck, () => new CIMDomainRule());
    internal GalleryItem NewDuplicateFeatureRuleGI => _newDuplicateFeatureRuleGI ??= NewRuleGalleryItem(RevRuleType.DuplicateFeatureCheck, () => new CIMDuplicateFeatureRule());
    internal GalleryItem NewEventOnEventRuleGI => _newEventOnEventRuleGI ??= NewRuleGalleryItem(RevRuleType.EventOnEventCheck, () => new CIMEventOnEventRule());
    internal GalleryItem NewFeatureOnFeatureRuleGI => _newFeatureOnFeatureRuleGI ??= NewRuleGalleryItem(RevRuleType.FeatureOnFeatureCheck, null);
    internal GalleryItem NewInvalidEventRuleGI => _newInvalidEventRuleGI ??= NewRuleGalleryItem(RevRuleType.InvalidEventsCheck, () => new CIMInvalidEventRule());
    internal GalleryItem NewInvalidGeometryRuleGI => _newInvalidGeometryRuleGI ??= NewRuleGalleryItem(RevRuleType.InvalidGeometryCheck,
      () => new CIMReviewerSimpleValidationRule() { RuleType = ReviewerSimpleValidationRuleType.InvalidGeometry });
    internal GalleryItem NewMonotonicityRuleGI => _newMonotonicityRuleGI ??= NewRuleGalleryItem(RevRuleType.MonotonicityCheck, () => new CIMMonotonicityRule());
    internal GalleryItem NewQueryAttributesRuleGI => _newQueryAttributesRuleGI ??= NewRuleGalleryItem(RevRuleType.QueryAttributesCheck,
      () => new CIMReviewerSimpleValidationRule() { RuleType = ReviewerSimpleValidationRuleType.QueryAttributes });
    internal GalleryItem NewSubtypeRuleGI => _newSubtypeRuleGI ??= NewRuleGalleryItem(RevRuleType.SubtypeCheck, () => new CIMSubtypeRule());

    /// <summary>Hands the new rule items to the new rules gallery for the pane that became active.</summary>
    internal void PopulateNewRulesGallery(ReviewerRulesPaneViewModel rulesPane)
    {
      foreach (var galleryItem in new[] { NewCutbacksRuleGI, NewDomainRuleGI, NewDuplicateFeatureRuleGI, NewEventOnEventRuleGI, NewFeatureOnFeatureRuleGI,
                                          NewInvalidEventRuleGI, NewInvalidGeometryRuleGI, NewMonotonicityRuleGI, NewQueryAttributesRuleGI, NewSubtypeRuleGI })
        GalleryItemsChangedEvent.Publish(galleryItem, rulesPane);
    }

    private static GalleryItem NewRuleGalleryItem(RevRuleType ruleType, Func<CIMReviewerValidationRule> newCIMRule)
    {
      var command = newCIMRule == null ? null : new RelayCommand(() => AddNewRule(newCIMRule()), false);
      return new GalleryItem("esri_dataReviewer_new" + ruleType, null, ruleType, command);
    }

    /// <summary>Adds a rule with a new ID to the active rules pane through its map's operation manager, so it can be undone.</summary>
    internal static Task AddNewRule(CIMReviewerValidationRule cimRule)
    {
      var rulesPane = ReviewerRulesUtilities.GetCurrentActiveRulesPane();
      if (rulesPane == null)
        return Task.CompletedTask;

      cimRule.RuleID = Guid.NewGuid().ToString("B").ToUpper();
      var ruleVM = ReviewerRulesUtilities.CreateNewReviewerRuleVM<BaseReviewerValidationRule>(cimRule);
      if (ruleVM == null)
        return Task.CompletedTask;
      return rulesPane.OperationManager.DoAsync(new CreateReviewerRuleOperation(ruleVM, rulesPane.SourceMap.URI, null));
    }
  }
}
