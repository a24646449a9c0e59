/*
 * Fetches linear referencing field names for route and event sources. Each method serializes a
 * data connection to XML and passes it to the reviewer rules service on the QueuedTask thread. The
 * field names are seeded with empty strings first, so any name the service leaves untouched comes
 * back empty.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal static class LRSMetadataHelper
  {
    public static async Task<ServiceContracts.LRSRouteTableInfo> GetRouteSourceRouteIDFieldNameAsync(CIMDataConnection eventSourceDataConnection, CIMDataConnection routeSourceDataConnection)
    {
      ServiceContracts.LRSRouteTableInfo routeTableInfo = new ServiceContracts.LRSRouteTableInfo();
      routeTableInfo.RouteIDFieldName = "";
      // The lambda captures the local, so an object the service assigns through ref is the one
      // returned after the await; the lambda's own return value is discarded.
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        ArcGIS.Desktop.DataReviewer.DataReviewerModule.ReviewerRulesService.GetLRSRouteTableInfo(routeSourceDataConnection.ToXml(), ref routeTableInfo);
        return routeTableInfo;
      });

      return routeTableInfo;
    }

    public static async Task<ServiceContracts.LRSEventTableInfo> GetEventSourceFieldNamesAsync(CIMDataConnection eventSourceDataConnection)
    {
      var eventTableInfo = new ServiceContracts.LRSEventTableInfo();
      eventTableInfo.FromMeasureFieldName = "";
      eventTableInfo.ToMeasureFieldName = "";
      eventTableInfo.RouteIDFieldName = "";

      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        ArcGIS.Desktop.DataReviewer.DataReviewerModule.ReviewerRulesService.GetLRSEventTableInfo(eventSourceDataConnection.ToXml(), ref eventTableInfo);
        return eventTableInfo;
      });

      return eventTableInfo;
    }
  }
}
