/*
 * Builds a summary of a STAC catalog from its parsed JSON. The child, item and search links are
 * pulled out through STACUtilities, each against the catalog's own URI, and id, description and
 * title are copied when present. The Has properties let callers decide which kinds of links to
 * follow without checking for null or empty lists.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using System.Runtime.InteropServices.ComTypes;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    class STACCatalogInfo
    {
        public STACCatalogInfo(Dictionary<string, object> jsonObject, string uri)
        {
            // The uri string must parse as a Uri, or the constructor throws before any property is
            // set.
            ChildLinks = STACUtilities.GetLinksFromCatalogJSON(jsonObject, "child", new Uri(uri));
            ItemLinks = STACUtilities.GetLinksFromCatalogJSON(jsonObject, "item", new Uri(uri));
            SearchLinks = STACUtilities.GetLinksFromCatalogJSON(jsonObject, "search", new Uri(uri));
            Link = uri;

            string id;
            // When a lookup fails the property keeps its empty-string default rather than becoming
            // null.
            if (jsonObject.TryGetValueAsString("id", out id))
                ID = id;
            string description;
            if (jsonObject.TryGetValueAsString("description", out description))
                Description = description;
            string title;
            if (jsonObject.TryGetValueAsString("title", out title))
                Title = title;
        }

        public string Link { get; set; } = string.Empty;
        public string ID { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;

        public List<Tuple<string, string>> ChildLinks { get; set; }
        public List<Tuple<string, string>> ItemLinks { get; set; }
        public List<Tuple<string, string>> SearchLinks { get; set; }

        /// <summary>
        /// False both when the helper returned null and when it returned an empty list.
        /// </summary>
        public bool HasChildLinks => ChildLinks != null && ChildLinks.Count > 0;
        public bool HasItemLinks => ItemLinks != null && ItemLinks.Count > 0;
        public bool HasSearchLinks => SearchLinks != null && SearchLinks.Count > 0;
    }
}
