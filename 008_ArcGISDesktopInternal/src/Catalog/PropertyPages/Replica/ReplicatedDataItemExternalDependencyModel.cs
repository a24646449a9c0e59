using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.CodeDom;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    /// <summary>
    /// Model class for external dependencies of the Replica.
    /// </summary>
    public class ReplicatedDataItemExternalDependencyModel : IReplicatedDataItemExternalDependencyModel
    {
        /// <summary>
        /// Unregister a replica (child) dataset from its parent replica - between local and a remote datasource.
        /// </summary>
        /// <param name="projectItem">The replica's project item</param>
        /// <param name="replicaGuid">The GUID of the replica</param>
        /// <param name="datasetName">The name of the dataset to unregister</param>
        /// <param name="datasetType">The type of the dataset to unregister</param>
        /// <returns>A Task boolean indicating whether the datasets were unregistered successfully or not</returns>
        public async Task<bool> UnregisterFromReplicaWithNameAsync(Item projectItem, string replicaGuid, string datasetName, esriDatasetType datasetType)
        {
            // Returns false without trying to unregister when the item is null or does not
            // implement IItemInternal.
            IItemInternal activeItem = projectItem;

            if (activeItem == null)
                return false;

            try
            {
                return await ItemInfoHelper.UnregisterFromReplicaWithNameAsync(activeItem.ItemInfoValue, replicaGuid, datasetName, datasetType);
            }
            catch (Exception ex)
            {
                // The full exception is written to the trace before it is thrown again, so the
                // caller still gets the failure.
                System.Diagnostics.Trace.WriteLine($"--------> {nameof(ReplicatedDataItemViewModel)} : Unregistered failed, exception while unregistering a replica dataset from parent replica: \n" + ex);

                // Throwing with "throw ex" resets the stack trace to this method.
                throw ex;
            }
        }
    }
}
