/*
 * Base shape shared by the list responses: version info, paging links, an array of Datum records
 * and meta with warnings.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal abstract class Bim360ListResponse
    {
        [JsonProperty("jsonapi")]
        internal Jsonapi Jsonapi { get; set; }

        [JsonProperty("links")]
        internal DatumLinks Links { get; set; }

        [JsonProperty("data")]
        internal Datum[] Data { get; set; }

        [JsonProperty("meta")]
        internal Meta Meta { get; set; }

        /// <summary>
        /// Returns the absolute next-page URI, or an empty string when links, next or href is
        /// missing.
        /// </summary>
        internal string GetNextLink()
        {
            return Links?.Next?.Href?.AbsoluteUri ?? string.Empty;
        }
    }
}
