using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// A thread safe collection of the items of the collections added to it, kept in step with their changes
  /// (a timeline lane's items are its layers' items, a layer's are its data sources').
  /// </summary>
  internal class CombinedThreadSafeObservableCollection<T> : ThreadSafeObservableCollection<T>
  {
    private readonly List<ThreadSafeObservableCollection<T>> _collections = new List<ThreadSafeObservableCollection<T>>();
    private ListCollectionView _listCollectionView;
    private Predicate<object> _filterDelegate;

    public CombinedThreadSafeObservableCollection(IEnumerable<ThreadSafeObservableCollection<T>> collections)
    {
      foreach (var collection in collections)
        AddCollection(collection);
    }

    /// <summary>The view of the items that binds, filtered by <see cref="FilterDelegate"/>.</summary>
    public ICollectionView ListCollectionView => _listCollectionView ??= new ListCollectionView(this) { Filter = _filterDelegate };

    /// <summary>The filter of the items' view.</summary>
    public Predicate<object> FilterDelegate
    {
      get => _filterDelegate;
      set
      {
        _filterDelegate = value;
        if (_listCollectionView != null)
          _listCollectionView.Filter = value;
      }
    }

    /// <summary>Adds the collection's items and follows its changes.</summary>
    public void AddCollection(ThreadSafeObservableCollection<T> collection)
    {
      if (collection == null || _collections.Contains(collection))
        return;
      _collections.Add(collection);
      collection.CollectionChanged += OnSourceCollectionChanged;
      foreach (var item in collection.ToListEx())
        AddEx(item);
    }

    /// <summary>Removes the collection's items and stops following it.</summary>
    public void RemoveCollection(ThreadSafeObservableCollection<T> collection)
    {
      if (collection == null || !_collections.Remove(collection))
        return;
      collection.CollectionChanged -= OnSourceCollectionChanged;
      foreach (var item in collection.ToListEx())
        RemoveEx(item);
    }

    private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
        case NotifyCollectionChangedAction.Remove:
        case NotifyCollectionChangedAction.Replace:
          foreach (T item in e.OldItems ?? Array.Empty<T>())
            RemoveEx(item);
          foreach (T item in e.NewItems ?? Array.Empty<T>())
            AddEx(item);
          break;
        case NotifyCollectionChangedAction.Reset:
          AddEx(_collections.SelectMany(collection => collection.ToListEx()).ToList(), true);
          break;
      }
    }
  }

  internal static class ThreadSafeObservableCollectionExtensions
  {
    /// <summary>A copy of the items, taken under the collection's lock.</summary>
    public static List<T> ToListEx<T>(this ThreadSafeObservableCollection<T> collection) => collection.WhereEx(_ => true);

    /// <summary>Removes each of the items (one change notice each).</summary>
    public static void RemoveEx<T>(this ThreadSafeObservableCollection<T> collection, IEnumerable<T> items)
    {
      foreach (var item in items.ToList())
        collection.RemoveEx(item);
    }

    /// <summary>
    /// Moves the items at the pairs' old indexes to their new indexes at once (both of the order before the move); the
    /// other items keep their places where these are free and fill the rest in their order. Bound views are told once.
    /// </summary>
    public static void MoveEx<T>(this ThreadSafeObservableCollection<T> collection, IList<KeyValuePair<int, int>> moves)
    {
      if (moves.Count == 0)
        return;
      var items = collection.ToListEx();
      var result = new T[items.Count];
      var placed = new bool[items.Count];
      var moved = new HashSet<int>();
      foreach (var move in moves)
      {
        result[move.Value] = items[move.Key];
        placed[move.Value] = true;
        moved.Add(move.Key);
      }
      var left = new Queue<T>();
      for (var i = 0; i < items.Count; i++)
      {
        if (moved.Contains(i))
          continue;
        if (placed[i])
          left.Enqueue(items[i]);
        else
        {
          result[i] = items[i];
          placed[i] = true;
        }
      }
      for (var i = 0; i < result.Length; i++)
        if (!placed[i])
          result[i] = left.Dequeue();
      collection.AddEx(result, true);
    }
  }
}
