/*
 * Fetches every item a portal user owns, or only those in one folder, by paging through the
 * portal's REST content endpoint and turning each returned item into a PortalItem.
 * GetUserItemsAsync builds each page's URL and sends it through a D2MHttpClient made from the
 * portal. It reads the JSON body into OnlineResponse and calls Validate, so a portal error body
 * becomes an HttpRequestException. Paging follows NextStart until it is -1, and a failed HTTP
 * status ends paging with the items gathered so far.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Drone2Map.Logging;
using System.Collections;
using System.Net.Http;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    public static class ArcGISPortalExtensions
    {
        public static async Task<List<PortalItem>> GetUserItemsAsync(this ArcGISPortal portal, string username, string folderId = "")
        {
            // The portal is checked before the username, so an invalid portal fails first even
            // when the username is empty.
            portal.EnsureValid();
            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentNullException("username", "username cannot be null or empty");
            }
            var userContent = new List<PortalItem>();
            var baseUrl = portal.PortalUri.AbsoluteUri;
            var clientParams = new D2MHttpClientParams(portal);
            using (var client = D2MHttpClient.Create(clientParams))
            {
                //Pagination
                var nextStart = 0;
                // The portal reports -1 in NextStart once no page is left.
                while (nextStart != -1)
                {
                    var path = string.IsNullOrEmpty(folderId) ? "sharing/rest/content/users/" + username :
                        "sharing/rest/content/users/" + username + "/" + folderId;
                    // The first request carries no start parameter; a later one with nextStart 101
                    // becomes "sharing/rest/content/users/{username}?start=101&f=json".
                    string query = nextStart == 0 ? string.Empty : $"start={nextStart}";
                    var requestPath = string.IsNullOrEmpty(query) ? path + "?f=json" : path + "?" + query + "&f=json";
                    // The relative path is appended to the portal URI's text as is.
                    string requestUri = portal.PortalUri?.ToString() + requestPath;

                    var response = await client.GetAsync<EsriHttpResponseMessage>(requestUri);
                    if (response?.IsSuccessStatusCode == true)
                    {
                        var bodyString = await response.Content?.ReadAsStringAsync();
                        // A null body is read as an empty string, which yields a null result, and
                        // the method then returns null and drops items from earlier pages.
                        var result = JsonConvert.DeserializeObject<OnlineResponse>(bodyString ?? string.Empty);
                        if (result == null)
                        {
                            return null;
                        }
                        // If the portal sent an error object instead of items, this throws and
                        // nothing collected so far is returned.
                        result.Validate();
                        if (result.Items != null)
                        {

                            foreach (var item in result.Items)
                            {
                                // An item whose conversion throws is skipped, and the remaining
                                // items on the page are still added.
                                try
                                {
                                    var model = item.CreateModel(OnlineItemType.NONE, baseUrl, item.OwnerFolder, "myContent") as PortalItem;
                                    userContent.Add(model);
                                }
                                catch
                                {
                                    //skip anything that failed to deserialize
                                }
                            }
                        }
                        nextStart = result.NextStart;
                    }
                    else
                    {
                        // A missing response or a non-success status stops paging, and the items
                        // from earlier pages are returned.
                        break;
                    }
                }
            }
            return userContent;
        }


    }
    /// <summary>
    /// One page of the portal's JSON content listing; Items starts as an empty list so a page
    /// without an items array still iterates.
    /// </summary>
    internal class OnlineResponse
    {
        public OnlineResponse()
        {
            Items = new List<OnlineItemDeserializeObject>();
        }
        public int Total { get; set; }
        public int Start { get; set; }
        public int Num { get; set; }

        public int NextStart { get; set; }
        public List<OnlineItemDeserializeObject> Items { get; set; }
        public IDictionary Error { get; set; }

        public void Validate()
        {
            // Error holds the portal's error object, and Validate turns it into an
            // HttpRequestException that uses its "message" entry when present and a generic text
            // otherwise.
            if (Error != null)
            {
                var sb = new StringBuilder();
                if (Error.Contains("message"))
                {
                    sb.Append(Error["message"]);
                }
                else
                {
                    sb.Append("OnlineResponse Error");
                }
                throw new HttpRequestException(sb.ToString());
            }
        }
    }

}
