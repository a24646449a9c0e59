/*
 * View model for route layers. It adds only the route-specific tooltip text. BaseLRSLayerViewModel
 * tests for this type to raise notifications and lock fields at the end of initialization.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  class RouteLayerViewModel : BaseLRSLayerViewModel
  {
    public RouteLayerViewModel(MapMember mapMember, string definitionExpression, bool enabled, reviewerLayerResourceType eLayerResourceType, bool hasAdditionalProperties = false) :
      base(mapMember, definitionExpression, enabled, eLayerResourceType, hasAdditionalProperties)
    {

    }

    public string FieldsToCompareTooltip
    {
      get
      {
        return ReviewerRulesRes.RouteFieldsToCompareToolTip;
      }
    }
  }
}
