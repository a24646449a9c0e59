/*
 * Unregisters one named replicated dataset of a given type from a replica and reports success as a
 * bool.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    public interface IReplicatedDataItemExternalDependencyModel
    {
        Task<bool> UnregisterFromReplicaWithNameAsync(Item projectItem, string replicaGuid, string replicatedDataName, esriDatasetType datasetType);
    }
}
