/*
 * Default dependency model for the replica description page, forwarding to ItemInfoHelper the
 * item's ItemInfoValue and the replica GUID. Both methods return null when the item does not cast
 * to IItemInternal, and trace any exception before passing it on to the caller.
 */
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    public class ReplicaDescriptionExternalDependencyModel : IReplicaDescriptionExternalDependencyModel
    {
        public async Task<INativePropertySet> FetchReplicatedDatasFromItemInfoAsync(Item projectItem, string replicaGuid)
        {
            var projectItemInternal = projectItem as IItemInternal;
            if (projectItemInternal == null)
                return null;

            try
            {
                // Fetches the replicated data items of the replica as a property set.
                return await ItemInfoHelper.FetchReplicatedDatasFromItemInfoAsync(projectItemInternal.ItemInfoValue, replicaGuid);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> ReplicaDescriptionViewModel : Get ReplicatedDatas failed, exception while getting replicated data items: \n" + ex);
                throw ex;
            }
        }

        public async Task<INativePropertySet> FetchReplicatedLayersFromItemInfoAsync(Item projectItem, string replicaGuid)
        {
            var projectItemInternal = projectItem as IItemInternal;
            if (projectItemInternal == null)
                return null;

            try
            {
                // Fetches the replicated layers in the same way, with the same null and exception
                // handling as above.
                return await ItemInfoHelper.FetchReplicatedLayersFromItemInfoAsync(projectItemInternal.ItemInfoValue, replicaGuid);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> ReplicaDescriptionViewModel : Get ReplicatedDatas failed, exception while getting replicated data items: \n" + ex);
                throw ex;
            }
        }
    }
}
