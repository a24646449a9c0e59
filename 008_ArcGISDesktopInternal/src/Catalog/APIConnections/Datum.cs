/*
 * One resource record from a list response's data array, holding type, id, attributes, links and
 * project relationships.
 */
using System;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal class Datum
    {
        [JsonProperty("type")]
        internal string Type { get; set; }

        [JsonProperty("id")]
        internal string Id { get; set; }

        [JsonProperty("attributes")]
        internal Attributes Attributes { get; set; }

        [JsonProperty("links")]
        internal DatumLinks Links { get; set; }

        [JsonProperty("relationships")]
        internal Relationships Relationships { get; set; }

        /// <summary>
        /// Returns the self link via Uri.ToString, or an empty string if links, self or href is
        /// missing.
        /// </summary>
        internal string GetSelfLink()
        {
            return Links?.Self?.Href?.ToString() ?? string.Empty;
        }
    }
}
