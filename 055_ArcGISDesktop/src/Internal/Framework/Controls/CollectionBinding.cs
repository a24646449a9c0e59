using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// Lets the views bind to observable collections that other threads fill: each collection gets a
  /// lock, registered with the binding system on the UI thread, and a read-only view to bind to.
  /// A collection passed in as null is made first.
  /// </summary>
  public class CollectionBinding
  {
    private readonly ConditionalWeakTable<object, object> _locks = new ConditionalWeakTable<object, object>();
    private readonly ConditionalWeakTable<object, object> _readOnlyCollections = new ConditionalWeakTable<object, object>();

    /// <summary>Makes the collection when it is null and registers it with its lock; again only when asked.</summary>
    public void EnableSynchronization<TCollection, TItem>(ref TCollection collection, bool enableAgain = false) where TCollection : ObservableCollection<TItem>, new()
    {
      collection ??= new TCollection();
      if (_locks.TryGetValue(collection, out object lockObject) && !enableAgain)
        return;
      lockObject ??= _locks.GetValue(collection, _ => new object());
      var target = collection;
      var dispatcher = Application.Current?.Dispatcher;
      if (dispatcher == null || dispatcher.CheckAccess())
        BindingOperations.EnableCollectionSynchronization(target, lockObject);
      else
        dispatcher.Invoke(() => BindingOperations.EnableCollectionSynchronization(target, lockObject));
    }

    public void EnableSynchronization<TItem>(ref ObservableCollection<TItem> collection, bool enableAgain = false) =>
      EnableSynchronization<ObservableCollection<TItem>, TItem>(ref collection, enableAgain);

    /// <summary>The lock that guards the collection's changes; null when there is no collection.</summary>
    public object GetLock<TCollection, TItem>(ref TCollection collection) where TCollection : ObservableCollection<TItem> =>
      collection == null ? null : _locks.GetValue(collection, _ => new object());

    public object GetLock<TItem>(ref ObservableCollection<TItem> collection) =>
      GetLock<ObservableCollection<TItem>, TItem>(ref collection);

    /// <summary>The read-only view of the collection (a ReadOnlyObservableCollection); null when there is no collection.</summary>
    public object GetReadOnlyCollection<TCollection, TItem>(ref TCollection collection) where TCollection : ObservableCollection<TItem> =>
      collection == null ? null : _readOnlyCollections.GetValue(collection, c => new ReadOnlyObservableCollection<TItem>((TCollection)c));

    public object GetReadOnlyCollection<TItem>(ref ObservableCollection<TItem> collection) =>
      GetReadOnlyCollection<ObservableCollection<TItem>, TItem>(ref collection);
  }
}
