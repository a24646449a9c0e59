/*
 * Builds lists of STAC items and links from a search response or from items that are already
 * parsed, and saves the matching FeatureCollection JSON to a cache file whose path is stored on
 * the collection and on each item. The first constructor reads a "links" array and a "features"
 * array; a response with no "features" member is treated as a single item and wrapped in a
 * one-feature collection before it is saved. The second constructor copies the given lists and
 * writes the given raw feature array. GetNextRequestParam and HasNextPage both look for the first
 * link whose rel is "next".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    internal class STACItemsCollection
    {
        public List<STACItem> Items { get; private set; }
        public List<STACLink> Links { get; private set; }
        public string OnDiskPath { get; set; } = string.Empty;

        public STACItemsCollection(string json, Dictionary<string,STACCollectionInfo> collectionInfoMap, 
            string baseUrl, bool isMapAssets, string cacheFolderName)
        {
            // If the JSON cannot be turned into an object, the constructor returns early and
            // leaves Items and Links null.
            var jsonObj = PortalUtils.ToJSONObject(json);
            if (jsonObj == null) 
                return;
            // Keys are matched without regard to case, so members such as "Links" or "FEATURES"
            // are still found.
            var itemCollectionObj = new Dictionary<string, object>(jsonObj, StringComparer.OrdinalIgnoreCase);

            // Parse links
            this.Links = new List<STACLink>();
            if (PortalUtils.TryGetMemberArray(itemCollectionObj, "links", out Dictionary<string, object>[] links))
            {
                foreach (var item in links)
                {
                    STACLink stacLink = new STACLink(item);
                    this.Links.Add(stacLink);
                }
            }
            
            // Parse features
            Items = new List<STACItem>();
            if (PortalUtils.TryGetMemberArray(itemCollectionObj, "features", out Dictionary<string, object>[] stacItems))
            {
                // An empty features array leaves Items empty, writes no file and keeps OnDiskPath
                // as the empty string.
                if (stacItems.Length == 0)
                    return;

                // features exist
                // currently the search request is not requesting all items in one go, but paging
                // write to disk for now
                if (baseUrl.EndsWith(".json", StringComparison.OrdinalIgnoreCase) &&
                    File.Exists(baseUrl))
                {
                    // A base URL that names an existing local .json file is used as the on-disk
                    // path directly, so nothing is saved to the cache.
                    this.OnDiskPath = baseUrl;
                }
                else
                {
                    this.OnDiskPath = STACUtilities.SaveStacItemsJson(json, 
                        cacheFolderName, ".json");
                }

                foreach (var stacItem in stacItems)
                {
                    STACItem stacItemObj = new STACItem(stacItem, collectionInfoMap, 
                        baseUrl, isMapAssets);
                    // Items get a path only when one is set, so a failed save does not overwrite
                    // the item's own value with an empty string.
                    if (!string.IsNullOrEmpty(OnDiskPath))
                        stacItemObj.OnDiskPath = OnDiskPath;

                    Items.Add(stacItemObj);
                }
            }
            else
            {
                // In this case, individual STAC item response or request was made
                // we write to disk so that wide column headers are respected
                STACItem stacItemObj = new STACItem(itemCollectionObj, collectionInfoMap, baseUrl, isMapAssets);
                // The original response text is parsed again and put into a one-element array, so
                // the saved file has the same FeatureCollection shape as a paged search result.
                JArray jsonArray = new JArray { JObject.Parse(json) };
                var onDiskObj = new Dictionary<string, object>
                {
                    ["type"] = "FeatureCollection",
                    ["features"] = jsonArray
                };
                // write out the collection json
                OnDiskPath = STACUtilities.SaveStacItemsJson(JsonConvert.SerializeObject(onDiskObj),
                    cacheFolderName, ".json");
                if (!string.IsNullOrEmpty(OnDiskPath))
                    stacItemObj.OnDiskPath = OnDiskPath;

                Items.Add(stacItemObj);
            }
        }

        /// <summary>
        /// Unlike the first constructor, a null items or links argument leaves that property null,
        /// and the new lists hold the same elements as the lists passed in.
        /// </summary>
        public STACItemsCollection(JArray stacItemJsonList, List<STACItem> items, List<STACLink> links,
            string cacheFolderName)
        {
            if (items != null)
                Items = new List<STACItem>(items);

            if (links != null)
                Links = new List<STACLink>(links);

            // Write out the items for pagination using on disk file
            if (stacItemJsonList == null || stacItemJsonList.Count == 0)
                return;

            // This runs only for a non-empty raw array, and it wraps that array in a
            // FeatureCollection object before it is serialized to the cache.
            var onDiskObj = new Dictionary<string, object>
            {
                ["type"] = "FeatureCollection",
                ["features"] = stacItemJsonList
            };
            // write out the collection json
            OnDiskPath = STACUtilities.SaveStacItemsJson(JsonConvert.SerializeObject(onDiskObj),
                cacheFolderName, ".json");
            // set on disk path in case has more and user returns paging -> Prev for this collection
            // search body will be cleaned up and db built on each next page
            if (items != null)
            {
                // This loops over the copied list, which holds the same elements passed in. It
                // skips the assignment when the save returned no path.
                foreach (var item in Items)
                {
                    if (!string.IsNullOrEmpty(OnDiskPath))
                        item.OnDiskPath = OnDiskPath;
                }
            }
        }

        /// <summary>
        /// Returns the href and body of the first "next" link, or null when there is none. A
        /// positive limit is written into that link's body dictionary in place, so it stays there
        /// for later calls. For example, limit 50 sets body["limit"] = 50. It is ignored when limit
        /// is 0 or the body is not a Dictionary&lt;string, object&gt;.
        /// </summary>
        public RequestParam? GetNextRequestParam(int limit = 0)
        {
            if (Links == null || Links.Count == 0)
                return null;

            foreach (var link in Links)
            {
                if (link.Rel.Equals("next", StringComparison.OrdinalIgnoreCase))
                {
                    // Set the limit if specified
                    if (limit > 0 && link.Body is Dictionary<string, object> body)
                    {
                        body["limit"] = limit;
                    }
                    return new RequestParam(link.Href, link.Body);
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same "next" match as GetNextRequestParam, so it returns true exactly when that
        /// method returns a request.
        /// </summary>
        public bool HasNextPage()
        {
            if (Links == null || Links.Count == 0)
                return false;

            foreach (var link in Links)
            {
                if (link.Rel.Equals("next", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
