/*
 * Parses JSON into this list-response type with ForgeJsonConverter.Settings; all its mapped
 * members come from Bim360ListResponse.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal class AutodeskHubsListResponse : Bim360ListResponse
    {
        internal static AutodeskHubsListResponse FromJson(string json) => JsonConvert.DeserializeObject<AutodeskHubsListResponse>(json, ForgeJsonConverter.Settings);
    }
}
