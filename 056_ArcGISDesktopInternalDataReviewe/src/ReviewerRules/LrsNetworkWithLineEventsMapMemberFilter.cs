/*
 * Accepts a map member whose LRS route info names a route ID field and has some event table with a
 * to-measure field.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// For tools like Overlapping Line Events, Line Gaps, and Line Overlaps
  /// </summary>
  internal class LrsNetworkWithLineEventsMapMemberFilter : ReviewerRuleResourceFilter
  {
    protected override async Task<bool> CanAddImpl(object objResource)
    {
      var (routeInfoTable, eventInfoTables) = await ReviewerUtils.GetLRSInfoFromObjectEx(objResource as MapMember);

      var routeIdFieldIsEmpty = string.IsNullOrEmpty(routeInfoTable.RouteIDFieldName);

      // No event tables makes Any false, rejecting the resource despite a route ID.
      return !routeIdFieldIsEmpty &&
              eventInfoTables.Any(x => !string.IsNullOrEmpty(x.ToMeasureFieldName));
    }
  }
}
