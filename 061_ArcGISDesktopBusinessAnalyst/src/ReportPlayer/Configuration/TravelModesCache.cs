/*
 * Fetches the travel modes offered by the active portal's routing utility service and caches them
 * per portal URI. GetTravelModesAsync serializes callers through an async lock, reads the portal's
 * self JSON for the routing URL, calls its GetTravelModes/execute endpoint with a token, and turns
 * the returned features into TravelMode objects followed by straight line. Only a full success
 * writes the two static cache fields; an unchanged portal URI then returns the cached object.
 * GetTravelModeByIdAsync goes through the same path and picks one mode by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Configuration.Models;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using JsonTools = ArcGIS.Desktop.BusinessAnalyst.ReportEditor.JsonTools;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Configuration
{
    internal static class TravelModesCache
    {
        /// <summary>
        /// Callers wait here one at a time, so only one fetch runs and the two cache fields are
        /// never read and written concurrently.
        /// </summary>
        private static readonly AsyncLock _getTravelModesLock = new AsyncLock();

        /// <summary>
        /// Portal URI the cached list belongs to; it is null until the first full success.
        /// </summary>
        private static Uri _lastPortal;
        private static TravelModesInfo _travelModes;

        public static async Task<TravelModesInfo> GetTravelModesAsync()
        {
            using (await _getTravelModesLock.Lock())
            {
                var travelModesList = new List<TravelMode>();
                var defaultTravelMode = (string) null;

                try
                {
                    ArcGISPortal portal = ArcGISPortalManager.Current.GetActivePortal();

                    // With no active portal the result has a null list and an empty default, and
                    // nothing is cached.
                    if (portal == null)
                        return new TravelModesInfo(null, string.Empty);

                    // Uri equality compares by value, so a new portal object with the same URI
                    // still hits the cache.
                    if (_lastPortal == portal.PortalUri)
                        return _travelModes;

                    var portalInfo = await portal.GetPortalInfoAsync().ConfigureAwait(false);
                    // The null-conditional leaves only the suffix when the self info has no
                    // routing utility entry.
                    string url = JsonTools.Deserialize<SelfInfo>(portalInfo.RawJson).helperServices.routingUtilities?.url + "/GetTravelModes/execute";
                    var uriBuilder = new UriBuilder(url);
                    var query = HttpUtility.ParseQueryString(uriBuilder.Query);
                    // The token is read inside QueuedTask.Run and is added next to f=json in the
                    // rebuilt query string.
                    query["token"] = await QueuedTask.Run(() => portalInfo.Portal.GetToken());
                    query["f"] = "json";
                    uriBuilder.Query = string.Join("&", query.Select(k => k.Key + "=" + k.Value));

                    var handler = new HttpClientHandler();
                    // The request carries the current user's default credentials as well as the
                    // token.
                    handler.UseDefaultCredentials = true;

                    using (var client = new HttpClient(handler))
                    {
                        HttpResponseMessage response = await client.GetAsync(uriBuilder.ToString()).ConfigureAwait(false);
                        var rootObject = JsonTools.Deserialize<RootObject>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));


                        // A response without results returns a list holding only straight line,
                        // which is not cached.
                        if (rootObject.results == null)
                            return new TravelModesInfo(new List<TravelMode> { TravelMode.StraightLine }, string.Empty);

                        defaultTravelMode = rootObject.results.FirstOrDefault(x => string.Equals(x.paramName, "defaultTravelMode", StringComparison.InvariantCulture)).value as string;
                        // This is dynamic so the parsed JSON value can be indexed by "features"
                        // and "attributes" without static types.
                        dynamic supportedModes = rootObject.results.FirstOrDefault(x => string.Equals(x.paramName, "supportedTravelModes", StringComparison.InvariantCulture));

                        if (supportedModes != null)
                        {
                            foreach (dynamic feature in supportedModes.value["features"])
                            {
                                dynamic attributes = feature["attributes"];
                                var name = Convert.ToString(attributes["Name"]);
                                var travelModeId = Convert.ToString(attributes["TravelModeId"]);
                                var travelMode = Convert.ToString(attributes["TravelMode"]);

                                // Features whose id converts to null are skipped.
                                if (travelModeId != null)
                                {
                                    travelModesList.Add(new TravelMode(travelModeId, name, travelMode));
                                }
                            }
                        }
                    }

                    // Straight line is appended after the service's modes.
                    travelModesList.Add(TravelMode.StraightLine);

                    // The cache is written only here, so the early returns and the catch leave it
                    // as it was.
                    _lastPortal = portal.PortalUri;
                    _travelModes = new TravelModesInfo(travelModesList, defaultTravelMode);

                    return _travelModes;
                }
                catch
                {
                    // After any exception, straight line is both the only mode and the default;
                    // this is not cached, so the next call tries again.
                    var travelMode = TravelMode.StraightLine;
                    defaultTravelMode = travelMode.Id;
                    travelModesList.Add(travelMode);
                    return new TravelModesInfo(travelModesList, defaultTravelMode);
                }
            }
        }

        public static async Task<TravelMode> GetTravelModeByIdAsync(string travelModeId)
        {
            TravelModesInfo travelModes = await GetTravelModesAsync();
            // Ids match exactly; null comes back when no mode has the id.
            return travelModes.TravelModes.FirstOrDefault(x => x.Id == travelModeId);
        }

        /// <summary>
        /// Minimal shape of the portal self JSON; only the routing utility URL is read.
        /// </summary>
        private class SelfInfo
        {
            public HelperServices helperServices;
            public class HelperServices
            {
                public RoutingUtilities routingUtilities { get; set; }
                public class RoutingUtilities
                {
                    public string url { get; set; }
                }
            }
        }

        /// <summary>
        /// One output parameter of the execute response; value holds whatever JsonTools produces
        /// for that parameter's JSON.
        /// </summary>
        private class Result
        {
            public string paramName { get; set; }
            public string dataType { get; set; }
            public object value { get; set; }
        }

        private class RootObject
        {
            public List<Result> results { get; set; }
            public List<object> messages { get; set; }
        }
    }
}
