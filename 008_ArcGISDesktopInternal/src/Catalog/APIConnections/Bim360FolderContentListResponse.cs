/*
 * Parses folder-content JSON into this type with ForgeJsonConverter.Settings; it adds no members,
 * so its shape is Bim360ListResponse's.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal class Bim360FolderContentListResponse : Bim360ListResponse
    {
        internal static Bim360FolderContentListResponse FromJson(string json) => JsonConvert.DeserializeObject<Bim360FolderContentListResponse>(json, ForgeJsonConverter.Settings);
    }
}
