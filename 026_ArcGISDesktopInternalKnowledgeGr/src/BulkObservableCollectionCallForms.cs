using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// BulkObservableCollection.AddRange_FireReset with the flag its callers here pass (true after a
  /// Clear, some of them inside a suspension that they end themselves).
  /// </summary>
  internal static class BulkObservableCollectionCallForms
  {
    /// <summary>
    /// Adds the items as one change; with fireWhileSuspended the reset is told now even while the
    /// collection's notifications are suspended (the bound view sees the cleared and refilled list as
    /// one reset, and the later resume tells nothing more).
    /// </summary>
    internal static void AddRange_FireReset<T>(this BulkObservableCollection<T> collection, IEnumerable<T> items, bool fireWhileSuspended)
    {
      collection.AddRange_FireReset(items);
      if (fireWhileSuspended && collection.IsNotificationSuspended)
        collection.ForceNotification();
    }
  }
}
