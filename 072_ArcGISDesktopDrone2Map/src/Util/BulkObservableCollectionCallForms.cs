using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// BulkObservableCollection.AddRange_FireReset with the flag its callers here pass (the
    /// knowledge graph part holds the same form for its own callers).
    /// </summary>
    internal static class BulkObservableCollectionCallForms
    {
        /// <summary>
        /// Adds the items as one change; with fireWhileSuspended the reset is told now even while
        /// the collection's notifications are suspended.
        /// </summary>
        internal static void AddRange_FireReset<T>(this BulkObservableCollection<T> collection, IEnumerable<T> items, bool fireWhileSuspended)
        {
            collection.AddRange_FireReset(items);
            if (fireWhileSuspended && collection.IsNotificationSuspended)
                collection.ForceNotification();
        }
    }
}
