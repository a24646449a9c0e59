/*
 * Async seam for advanced replica settings: fetch info by item and GUID, set a relative connection
 * that can persist name and password, and read a connection string.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    public interface IReplicaAdvancedExternalDependencyModel
    {
        Task<INativePropertySet> FetchReplicaAdvancedInfoFromItemInfoAsync(Item projectItem, string replicaGUID);
        Task<bool> SetRelativeReplicaConnectionAsync(Item replicaItem, string replicaGuid, Item connectionItem, string connectionPath, bool persistNamePassword);
        Task<string> GetSibConnectionStringFromItemInfoAsync(Item projectItem);
    }
}
