/*
 * Fetches a replica's log items as a native property set, by project item and GUID.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    public interface IReplicaLogExternalDependencyModel
    {
        Task<INativePropertySet> FetchReplicaLogItemsFromItemInfoAsync(Item projectItem, string replicaGUID);
    }
}
