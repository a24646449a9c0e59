using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// An observable collection whose range changes (add, insert, replace all) tell their listeners
  /// once, as a reset, rather than once an item.
  /// </summary>
  public class ObservableCollectionFast<T> : BulkObservableCollection<T>
  {
    /// <summary>Adds the items at the end.</summary>
    public void AddRange(IEnumerable<T> items) => AddRange_FireReset(items);

    /// <summary>Inserts the items, in their order, at the index.</summary>
    public void InsertRange(int index, IEnumerable<T> items)
    {
      if (items == null)
        return;
      bool wasSuspended = IsNotificationSuspended;
      IsNotificationSuspended = true;
      try
      {
        foreach (T item in items)
          Insert(index++, item);
      }
      finally
      {
        IsNotificationSuspended = wasSuspended;
      }
    }

    /// <summary>Replaces the contents with the items.</summary>
    public void Reset(IEnumerable<T> items)
    {
      bool wasSuspended = IsNotificationSuspended;
      IsNotificationSuspended = true;
      try
      {
        Clear();
        if (items != null)
          foreach (T item in items)
            Add(item);
      }
      finally
      {
        IsNotificationSuspended = wasSuspended;
      }
    }
  }
}
