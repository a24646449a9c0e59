using System;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// Holds back a collection's change notifications for the length of a using block: made, it
  /// suspends them; disposed, it resumes them, and the collection announces once what changed
  /// meanwhile. A collection that was already suspended stays so.
  /// </summary>
  public sealed class AutoSuspendNotification : IDisposable
  {
    private ISuspendableObservableCollection _collection;
    private readonly bool _wasSuspended;

    public AutoSuspendNotification(ISuspendableObservableCollection collection)
    {
      _collection = collection;
      if (_collection == null)
        return;
      _wasSuspended = _collection.IsNotificationSuspended;
      _collection.IsNotificationSuspended = true;
    }

    public void Dispose()
    {
      if (_collection != null && !_wasSuspended)
        _collection.IsNotificationSuspended = false;
      _collection = null;
    }
  }
}
