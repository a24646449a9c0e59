using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// An observable collection that sorts itself in place (one reset for the views) and finds an item's
  /// place in its sorted order.
  /// </summary>
  public class SortableObservableCollection<T> : ObservableCollection<T>
  {
    public SortableObservableCollection()
    {
    }

    public SortableObservableCollection(IEnumerable<T> collection) : base(collection)
    {
    }

    /// <summary>Sorts the items by their own order (IComparable).</summary>
    public void Sort() => Sort(Comparer<T>.Default);

    /// <summary>Sorts the items by the comparer.</summary>
    public void Sort(IComparer<T> comparer)
    {
      CheckReentrancy();
      var items = new List<T>(Items);
      items.Sort(comparer);
      for (int i = 0; i < items.Count; ++i)
        Items[i] = items[i];
      OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    /// <summary>
    /// The index of the item in the sorted collection, or the complement of the index where it would go
    /// (List.BinarySearch).
    /// </summary>
    public int BinarySearch(T item)
    {
      int low = 0, high = Items.Count - 1;
      var comparer = Comparer<T>.Default;
      while (low <= high)
      {
        int middle = low + (high - low) / 2;
        int order = comparer.Compare(Items[middle], item);
        if (order == 0)
          return middle;
        if (order < 0)
          low = middle + 1;
        else
          high = middle - 1;
      }
      return ~low;
    }
  }
}
