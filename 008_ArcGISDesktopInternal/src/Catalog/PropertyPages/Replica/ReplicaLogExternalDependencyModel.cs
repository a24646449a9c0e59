using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    /// <summary>
    /// Model class for external dependencies of the replica log history.
    /// </summary>
    public class ReplicaLogExternalDependencyModel : IReplicaLogExternalDependencyModel
    {
        /// <summary>
        /// This method gets the replica log details from the the itemInfo.
        /// </summary>
        /// <param name="projectItem">The replica's parent project item</param>
        /// <param name="replicaGUID">The GUID of the replica whose target log items are to be fetched</param>
        public async Task<INativePropertySet> FetchReplicaLogItemsFromItemInfoAsync(Item projectItem, string replicaGUID)
        {
            // Returns null when the project item is null or does not implement IItemInternal.
            IItemInternal parentItem = projectItem;
            if (parentItem == null)
                return null;

            try
            {
                return await ItemInfoHelper.FetchReplicaLogItemsFromItemInfoAsync(parentItem.ItemInfoValue, replicaGUID);
            }
            catch
            {
                throw;
            }
        }
    }
}
