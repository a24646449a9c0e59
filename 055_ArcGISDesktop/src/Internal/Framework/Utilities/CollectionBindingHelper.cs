using System.Collections;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// Lets the views bind to a collection that other threads change: the collection is registered
  /// with its lock for the binding system on the UI thread, where the registration must be made.
  /// </summary>
  public class CollectionBindingHelper
  {
    private IEnumerable _collection;

    /// <summary>Registers the collection and the lock that guards its changes.</summary>
    public void EnableCollectionSynchronization(IEnumerable collection, object lockObject)
    {
      _collection = collection;
      var dispatcher = Application.Current?.Dispatcher;
      if (dispatcher == null || dispatcher.CheckAccess())
        BindingOperations.EnableCollectionSynchronization(collection, lockObject);
      else
        dispatcher.Invoke(() => BindingOperations.EnableCollectionSynchronization(collection, lockObject));
    }

    /// <summary>Ends the registration of the last registered collection, before it is replaced.</summary>
    public void Reset()
    {
      var collection = _collection;
      _collection = null;
      if (collection == null)
        return;
      var dispatcher = Application.Current?.Dispatcher;
      if (dispatcher == null || dispatcher.CheckAccess())
        BindingOperations.DisableCollectionSynchronization(collection);
      else
        dispatcher.Invoke(() => BindingOperations.DisableCollectionSynchronization(collection));
    }
  }
}
