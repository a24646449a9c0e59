/*
 * Fetches a replica's replicated data and its replicated layers as two separate native property
 * sets, by project item and GUID.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    public interface IReplicaDescriptionExternalDependencyModel
    {
        Task<INativePropertySet> FetchReplicatedDatasFromItemInfoAsync(Item projectItem, string replicaGUID);
        Task<INativePropertySet> FetchReplicatedLayersFromItemInfoAsync(Item projectItem, string replicaGUID);
    }
}
