/*
 * Parses folder-list JSON with ForgeJsonConverter.Settings into a type whose whole shape is
 * inherited from Bim360ListResponse.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal class Bim360FolderListResponse : Bim360ListResponse
    {
        internal static Bim360FolderListResponse FromJson(string json) => JsonConvert.DeserializeObject<Bim360FolderListResponse>(json, ForgeJsonConverter.Settings);
    }
}
