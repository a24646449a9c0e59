/*
 * Accepts a map member whose LRS event info has a non-empty FromRouteIDFieldName; a resource that
 * isn't a MapMember is passed on as null.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class LrsEventMapMemberFilter : ReviewerRuleResourceFilter
  {
    protected override async Task<bool> CanAddImpl(object objResource)
    {
      var lrsEventInfo = await ReviewerUtils.GetLRSEventInfoFromObject(objResource as MapMember);
      return !string.IsNullOrEmpty(lrsEventInfo.FromRouteIDFieldName);
    }
  }
}
