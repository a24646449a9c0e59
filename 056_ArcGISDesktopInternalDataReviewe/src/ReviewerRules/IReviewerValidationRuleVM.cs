using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>A validation rule as the rules pane shows it: its CIM rule, selection and the map layers it may run on.</summary>
  internal interface IReviewerValidationRuleVM
  {
    object CIMRule { get; }
    bool IsRuleSelected { get; set; }
    ObservableCollection<ReviewerMapMemberExtension> MapLayers { get; }
    Task InitSupportedLayer(Map parentMap);
    void ExecuteDuplicateSelection();
  }
}
