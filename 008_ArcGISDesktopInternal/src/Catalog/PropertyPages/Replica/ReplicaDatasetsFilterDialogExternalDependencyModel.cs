/*
 * Default dependency model for the dataset filter dialog, passing the item's ItemInfoValue, the
 * replica GUID, dataset name and type to ItemInfoHelper. It returns null when the item does not
 * cast to IItemInternal, and traces any exception before passing it on to the caller.
 */
using System;
using ArcGIS.Desktop.Core;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    public class ReplicaDatasetsFilterDialogExternalDependencyModel : IReplicaDatasetsFilterDialogExternalDependencyModel
    {
        public async Task<INativePropertySet> GetReplicaDatasetFilterInfoAsync(Item projectItem, string replicaGuid, string replicatedDataName, ArcGIS.Core.CIM.esriDatasetType datasetType)
        {
            var projectItemInternal = projectItem as IItemInternal;
            if (projectItemInternal == null)
                return null;

            try
            {
                // The returned set holds the filter keys read by
                // ReplicaDatasetsFilterDialogViewModel.InitializeAsync.
                return await ItemInfoHelper.GetReplicaDatasetFilterInfoAsync(projectItemInternal.ItemInfoValue, replicaGuid, replicatedDataName, datasetType);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> ReplicaDatasetsFilterDialog : Get failed, exception while getting replica data item's definition query: \n" + ex);
                throw ex;
            }
        }
    }
}
