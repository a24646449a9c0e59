using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Core
{
  /// <summary>The portal's own description and its content search, asked of the portal's sharing REST endpoints.</summary>
  public static class ArcGISPortalExtensions
  {
    /// <summary>The portal's description (portals/self).</summary>
    public static async Task<PortalInfo> GetPortalInfoAsync(this ArcGISPortal portal)
    {
      string url = PortalRequestHelper.UrlAppend(portal, "sharing/rest/portals/self?f=json");
      string json = await PortalRequestHelper.MakeRequestAndCheckResponse(url, url);
      var info = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
      return new PortalInfo().Init(portal, info, json);
    }

    /// <summary>
    /// One page of the portal items that the query finds; the next page's query when the portal has more.
    /// </summary>
    public static async Task<PortalQueryResultSet<PortalItem>> SearchForContentAsync(this ArcGISPortal portal, PortalQueryParameters queryParameters)
    {
      queryParameters.Validate();
      string query = string.Concat(queryParameters.GetQueryParameters().Select(p => "&" + p.Key + "=" + Uri.EscapeDataString(p.Value)));
      string url = PortalRequestHelper.UrlAppend(portal, "sharing/rest/search?f=json" + query);
      string json = await PortalRequestHelper.MakeRequestAndCheckResponse(url, url);
      var response = JsonConvert.DeserializeObject<OnlineResponse>(json) ?? new OnlineResponse();
      string portalUrl = portal.PortalUri.AbsoluteUri;
      PortalQueryParameters next = null;
      if (response.NextStart > 0)
      {
        next = queryParameters.Clone();
        next.StartIndex = response.NextStart;
      }
      return new PortalQueryResultSet<PortalItem>
      {
        QueryParameters = queryParameters,
        NextQueryParameters = next,
        TotalResultsCount = response.Total,
        Results = response.Results.Select(r => r.CreateModel(OnlineItemType.ItemData, portalUrl, string.Empty, "search")).OfType<PortalItem>().ToList()
      };
    }

    /// <summary>
    /// The web maps of the portal's basemap gallery group (its vector basemap gallery group when the
    /// portal uses vector basemaps); none when the portal names no such group.
    /// </summary>
    public static async Task<IEnumerable<PortalItem>> GetBasemapsAsync(this ArcGISPortal portal)
    {
      PortalInfo info = await portal.GetPortalInfoAsync();
      string groupQuery = info.GroupQueries[info.UseVectorBasemaps ? "vectorBasemapGalleryGroupQuery" : "basemapGalleryGroupQuery"];
      if (string.IsNullOrEmpty(groupQuery))
        return Enumerable.Empty<PortalItem>();
      string url = PortalRequestHelper.UrlAppend(portal, "sharing/rest/community/groups?f=json&q=" + Uri.EscapeDataString(groupQuery));
      string json = await PortalRequestHelper.MakeRequestAndCheckResponse(url, url);
      var groups = JsonConvert.DeserializeObject<OnlineResponse>(json) ?? new OnlineResponse();
      string groupId = groups.Results.FirstOrDefault()?.ID;
      if (string.IsNullOrEmpty(groupId))
        return Enumerable.Empty<PortalItem>();
      var query = PortalQueryParameters.CreateForItemsOfTypeInGroup(PortalItemType.WebMap, groupId);
      query.Limit = 100;
      return (await portal.SearchForContentAsync(query)).Results;
    }
  }
}
