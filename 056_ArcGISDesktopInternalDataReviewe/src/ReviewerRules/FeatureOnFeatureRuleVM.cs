/*
 * Wraps a CIMFeatureOnFeatureRule for editing. The constructor copies each CIM property into the
 * view model property of the same name by reflection. Later changes to same-named properties are
 * copied back into the CIM rule and pushed on through ReviewerRulesUtilities. InitSupportedLayer
 * fills the primary and secondary layer lists from a map, then reselects the rule's saved
 * secondary layer. CompareTo only tells equal settings (0) from different ones.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// View model for the feature on feature check (its view is FeatureonFeatureCheckView); edits are written straight back to
  /// the wrapped CIM rule, as the other rule view models do.
  /// </summary>
  internal class FeatureOnFeatureRuleVM : BaseReviewerDependentValidationRuleVM
  {
    private readonly CIMFeatureOnFeatureRule _cimRule;
    /// <summary>
    /// The same filter instance is returned by every RuleResourceFilter read, as
    /// _secondaryResourceFilter is by SecondaryResourceFilter, which InitSupportedLayer also uses
    /// for its lookup.
    /// </summary>
    private readonly ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();
    private readonly ReviewerRuleResourceFilter _secondaryResourceFilter = new AllTrueRuleFilter();
    private ReviewerMapMemberExtension _selectedSecondaryLayer;
    private ObservableCollection<ReviewerMapMemberExtension> _secondaryMapLayers = new ObservableCollection<ReviewerMapMemberExtension>();

    public FeatureOnFeatureRuleVM(CIMFeatureOnFeatureRule cimRule)
    {
      _cimRule = cimRule;
      // CIM properties with no property of the same name on the view model are skipped.
      foreach (var prop in cimRule.GetType().GetProperties())
        GetType().GetProperty(prop.Name)?.SetValue(this, prop.GetValue(cimRule));

      // The handler is attached after the copy, so the values set in the constructor are not
      // written back and do not trigger UpdateCIM.
      PropertyChanged += FeatureOnFeatureRuleVM_PropertyChanged;
    }

    private async void FeatureOnFeatureRuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // View model properties with no CIM counterpart, such as SelectedSecondaryLayer, skip the
      // write-back and can only reach the layer notices below.
      var cimProperty = _cimRule.GetType().GetProperty(e.PropertyName);
      if (cimProperty != null)
      {
        PropertyInfo vmProperty = GetType().GetProperty(e.PropertyName);
        cimProperty.SetValue(_cimRule, vmProperty.GetValue(this));
        // UpdateCIM finishes before the duplicate UI update runs. Because the handler is async
        // void, the raiser of PropertyChanged does not wait for either.
        await ReviewerRulesUtilities.UpdateCIM(this);
        ReviewerRulesUtilities.ExecuteDuplicateUIUpdate();
      }

      if (e.PropertyName == "ParticipatingLayers" || e.PropertyName == "SecondaryLayers")
      {
        // IsRuleValid and IsLayerSelected are computed, so they are re-raised whenever the layers
        // they depend on change.
        NotifyPropertyChanged("IsRuleValid");
        NotifyPropertyChanged("IsLayerSelected");
      }
    }

    /// <summary>
    /// Readies the attribute comparison of the selected rule: loads the layers (primary and secondary) of the rules pane's map
    /// whose fields it compares.
    /// </summary>
    public Task InitExpressionBuilder() => InitSupportedLayer(ReviewerRulesUtilities.GetCurrentActiveRulesPane()?.SourceMap);

    public override object CIMRule => _cimRule;
    public override RevRuleType RevRuleType => RevRuleType.FeatureOnFeatureCheck;
    public override ReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
    public override ReviewerRuleResourceFilter SecondaryResourceFilter => _secondaryResourceFilter;
    public override bool FilterSecondaryResourcesList { get; set; }
    public override string InfoText => ReviewerRulesRes.FeatureOnFeaturePrimarySourceTooltip;
    public override string SecondaryLayerInfoTextHeader => ReviewerRulesRes.FeatureOnFeatureSecondarySourceTooltipHeader;
    public override string SecondaryLayerInfoText => ReviewerRulesRes.FeatureOnFeatureSecondarySourceTooltip;

    public override ReviewerMapMemberExtension SelectedSecondaryLayer
    {
      get => _selectedSecondaryLayer;
      set
      {
        // The notice is raised on every set, even when the value does not change.
        _selectedSecondaryLayer = value;
        NotifyPropertyChanged("SelectedSecondaryLayer");
      }
    }

    public override ObservableCollection<ReviewerMapMemberExtension> SecondaryMapLayers
    {
      get => _secondaryMapLayers;
      set => _secondaryMapLayers = value;
    }

    /// <summary>A rule needs its primary layers and a secondary layer to compare them with.</summary>
    public override bool IsRuleValid =>
      ParticipatingLayers != null && ParticipatingLayers.Length > 0 && SecondaryLayers != null && SecondaryLayers.Length > 0;

    public override async Task InitSupportedLayer(Map parentMap)
    {
      // With a null map, both layer lists keep their earlier contents.
      if (parentMap == null)
        return;
      var primaryLayers = await ReviewerRulesUtilities.GetMapMembers(parentMap, this, reviewerLayerResourceType.primary);
      // The lists are cleared and refilled in place, so views bound to these collections see the
      // new members.
      MapLayers.Clear();
      foreach (var member in primaryLayers)
        MapLayers.Add(member);

      var secondaryLayers = await ReviewerRulesUtilities.GetSecondarySourceMapMembers(parentMap, _secondaryResourceFilter, string.Empty);
      SecondaryMapLayers.Clear();
      foreach (var member in secondaryLayers)
        SecondaryMapLayers.Add(member);
      // The saved layer is matched by exact URI equality against the rule's first secondary layer.
      // For example, SecondaryLayers [{LayerURI "A"}] and members with URIs "B" and "A" select the
      // "A" member. No match, or no secondary layers, gives null.
      SelectedSecondaryLayer = SecondaryMapLayers.FirstOrDefault(x => SecondaryLayers?.FirstOrDefault()?.LayerURI == x.ReviewerMapMember.URI);
    }

    /// <summary>0 when the settings and the layers match; else 1 (no ordering).</summary>
    public override int CompareTo(object other)
    {
      // An object of any other type is never equal, so it gives 1.
      if (!(other is FeatureOnFeatureRuleVM vm))
        return 1;
      var rule = vm._cimRule;
      // The settings and the secondary layers are checked first. Only when all of them match does
      // the primary layer comparison decide the result, and its value is returned as it is.
      if (Title == vm.Title && Notes == vm.Notes && Severity == vm.Severity && Tags == vm.Tags &&
          RuleDefinitionExpression == vm.RuleDefinitionExpression && _cimRule.SpatialRelationship == rule.SpatialRelationship &&
          _cimRule.CustomSpatialRelation == rule.CustomSpatialRelation && _cimRule.CheckAttributes == rule.CheckAttributes &&
          _cimRule.Tolerance == rule.Tolerance && _cimRule.NotQuery == rule.NotQuery && _cimRule.MergeFeatures == rule.MergeFeatures &&
          ReviewerRulesUtilities.CompareParticipatingLayers(SecondaryLayers, vm.SecondaryLayers) == 0)
        return ReviewerRulesUtilities.CompareParticipatingLayers(ParticipatingLayers, vm.ParticipatingLayers);
      return 1;
    }
  }
}
