/*
 * Default dependency model for the advanced replica page, forwarding calls to ItemInfoHelper. Each
 * method first casts the given Item to IItemInternal to reach its ItemInfoValue and returns null
 * or false without calling the helper when the cast fails. Fetching and setting trace an exception
 * and pass it on to the caller, while reading the sibling connection string traces it and returns
 * null.
 */
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    public class ReplicaAdvancedExternalDependencyModel : IReplicaAdvancedExternalDependencyModel
    {
        /// <summary>
        /// Returns the property set whose keys AdvancedViewModel reads for generations, persist
        /// flag and sibling connection.
        /// </summary>
        public async Task<INativePropertySet> FetchReplicaAdvancedInfoFromItemInfoAsync(Item projectItem, string replicaGuid)
        {
            var projectItemInternal = projectItem as IItemInternal;
            if (projectItemInternal == null)
                return null;

            try
            {
                return await ItemInfoHelper.FetchReplicaAdvancedInfoFromItemInfoAsync(projectItemInternal.ItemInfoValue, replicaGuid);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> AdvancedViewModel : Commit failed, exception while setting Relative Replica Connection: \n" + ex);
                // The exception is traced before it reaches the caller, where AdvancedViewModel
                // shows it in a message box.
                throw ex;
            }
        }

        public async Task<bool> SetRelativeReplicaConnectionAsync(Item replicaItem, string replicaGuid, Item connectionItem, string connectionPath, bool persistNamePassword)
        {
            var replicaItemInternal = replicaItem as IItemInternal;
            var connectionItemInternal = connectionItem as IItemInternal;
            // Both items must cast; false means nothing was written, and AdvancedViewModel ignores
            // the result.
            if (replicaItemInternal == null || connectionItemInternal == null)
                return false;
            try
            {
                await ItemInfoHelper.SetRelativeReplicaConnectionAsync(replicaItemInternal.ItemInfoValue, replicaGuid, connectionItemInternal.ItemInfoValue, connectionPath, persistNamePassword);
                // True only after the helper call completes without throwing.
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> AdvancedViewModel : Commit failed, exception while setting Relative Replica Connection: \n" + ex);
                throw;
            }
        }

        public async Task<string> GetSibConnectionStringFromItemInfoAsync(Item projectItem)
        {
            var projectItemInternal = projectItem as IItemInternal;
            if (projectItemInternal == null)
                return null;

            try
            {
                // Gives the connection string that AdvancedViewModel puts into ConnectionPath
                // after browsing.
                return await ItemInfoHelper.GetSibConnectionStringFromItemInfoAsync(projectItemInternal.ItemInfoValue);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> AdvancedViewModel : GetSibConnectionString, exception while getting Sibling Connection String: \n" + ex);
                // A null result makes FindPath keep the current path, so a failed lookup is silent
                // to the user.
                return null;
            }
        }
    }
}
