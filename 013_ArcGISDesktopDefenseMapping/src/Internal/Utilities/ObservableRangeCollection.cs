/*
 * Adds or removes a batch of items straight in the inner list, which raises no per-item events,
 * then raises one Count change, one indexer change and one Reset, even for an empty batch.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Utilities
{
  /// <summary>
  /// An observable collection that adds or removes many items with one Reset notification.
  /// </summary>
  internal class ObservableRangeCollection<T> : ObservableCollection<T>
  {
    public void AddRange(IEnumerable<T> items)
    {
      // Throws when a CollectionChanged handler tries to change the collection during its own
      // notification.
      CheckReentrancy();
      foreach (var item in items)
        Items.Add(item);
      OnRangeChanged();
    }

    public void RemoveRange(IEnumerable<T> items)
    {
      CheckReentrancy();
      // Removes only the first equal item; an item not present is skipped.
      foreach (var item in items)
        Items.Remove(item);
      OnRangeChanged();
    }

    private void OnRangeChanged()
    {
      OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
      // "Item[]" is the name that bindings watch for indexer changes.
      OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
  }
}
