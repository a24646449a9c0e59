/*
 * Async per-replica operations keyed by a project item and a replica GUID string: validate schema,
 * refresh, rename, unregister and add datasets to a map.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
    public interface IReplicaDependencyModel
    {
        Task<INativePropertySet> ValidateReplicaSchemaFromItemInfoAsync(Item projectItem, string replicaGUID);

        Task<INativePropertySet> RefreshReplicaFromItemInfoAsync(Item projectItem, string replicaGUID);

        Task<bool> RenameReplicaFromItemInfoAsync(Item projectItem, string ReplicaGUID, string newName);

        /// <summary>
        /// This is the only synchronous member; it takes an activate flag and an id, not an item.
        /// </summary>
        void FrameworkApplicationSet(bool activate, string id);

        Task<bool> UnregisterReplicaFromItemInfoAsync(Item projectItem, string replicaGUID);

        Task<string[]> AddReplicaDatasetsToMapAsync(Item projectItem, string replicaGUID, string mapUri, int projectID);
    }
}
