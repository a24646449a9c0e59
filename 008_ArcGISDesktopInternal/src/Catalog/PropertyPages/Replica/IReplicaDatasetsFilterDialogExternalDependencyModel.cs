/*
 * Reads filter info for one replicated dataset, named by replica GUID, dataset name and
 * esriDatasetType, as a native property set.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    public interface IReplicaDatasetsFilterDialogExternalDependencyModel
    {
        Task<INativePropertySet> GetReplicaDatasetFilterInfoAsync(Item projectItem, string replicaGuid, string replicatedDataName, esriDatasetType datasetType);
    }
}
