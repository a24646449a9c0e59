/*
 * Async seam that reads geodatabase and feature service replica lists for a project item as native
 * property sets, plus a call that resets replica logging properties.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
    public interface IManageReplicasExternalDependencyModel
    {
        Task<INativePropertySet> GetGeodatabaseReplicasFromItemInfoAsync(Item projectItem);
        Task<INativePropertySet> GetFeatureServiceReplicasFromItemInfoAsync(Item projectItem);
        Task ResetReplicaLoggingPropertiesAsync();
    }
}
