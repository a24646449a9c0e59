/*
 * Parses project-list JSON with ForgeJsonConverter.Settings into a type whose whole shape is
 * inherited from Bim360ListResponse.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal class Bim360ProjectListResponse : Bim360ListResponse
    {
        internal static Bim360ProjectListResponse FromJson(string json) => JsonConvert.DeserializeObject<Bim360ProjectListResponse>(json, ForgeJsonConverter.Settings);
    }
}
