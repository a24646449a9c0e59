/*
 * Extends the validation rule view-model contract with secondary-layer members: a read-only
 * resource filter, a settable flag, a selected layer, its layer collection and two info strings.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal interface IReviewerDependentValidationRuleVM : IReviewerValidationRuleVM
  {
    ReviewerRuleResourceFilter SecondaryResourceFilter { get; }
    bool FilterSecondaryResourcesList { get; set; }

    ReviewerMapMemberExtension SelectedSecondaryLayer { get; set; }
    ObservableCollection<ReviewerMapMemberExtension> SecondaryMapLayers { get; set; }

    string SecondaryLayerInfoTextHeader { get; }
    string SecondaryLayerInfoText { get; }
  }
}
