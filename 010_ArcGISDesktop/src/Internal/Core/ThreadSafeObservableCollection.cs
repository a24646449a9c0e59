using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// An observable collection that worker threads may change while views are bound to it: the
  /// *Ex members take the collection's lock, and bound views read it under the same lock.
  /// </summary>
  public partial class ThreadSafeObservableCollection<T> : ObservableCollection<T>
  {
    private readonly object _lock = new object();

    public ThreadSafeObservableCollection()
    {
      BindingOperations.EnableCollectionSynchronization(this, _lock);
    }

    /// <summary>A collection that starts with the items given.</summary>
    public ThreadSafeObservableCollection(IEnumerable<T> collection) : base(collection)
    {
      BindingOperations.EnableCollectionSynchronization(this, _lock);
    }

    public int CountEx
    {
      get { lock (_lock) return Count; }
    }

    public void AddEx(T item)
    {
      lock (_lock) Add(item);
    }

    /// <summary>Adds the item; without notify, bound views are not told (they read it on their next reset).</summary>
    public void AddEx(T item, bool notify)
    {
      lock (_lock)
      {
        if (notify)
          Add(item);
        else
          Items.Add(item);
      }
    }

    /// <summary>Adds the items, first removing all others when clear is set; bound views are told once.</summary>
    public void AddEx(IEnumerable<T> items, bool clear)
    {
      lock (_lock)
      {
        if (clear)
          Items.Clear();
        foreach (var item in items)
          Items.Add(item);
        OnPropertyChanged(new PropertyChangedEventArgs("Count"));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
      }
    }

    public T ElementAtEx(int index)
    {
      lock (_lock) return this[index];
    }

    public int IndexOfEx(T item)
    {
      lock (_lock) return IndexOf(item);
    }

    public List<T> WhereEx(Func<T, bool> predicate)
    {
      lock (_lock) return this.Where(predicate).ToList();
    }

    /// <summary>The selector's values of the items the predicate keeps, in order.</summary>
    public List<TResult> SelectEx<TResult>(Func<T, TResult> selector, Func<T, bool> predicate)
    {
      lock (_lock) return this.Where(predicate).Select(selector).ToList();
    }

    public bool RemoveEx(T item)
    {
      lock (_lock) return Remove(item);
    }

    public void ClearEx()
    {
      lock (_lock) Clear();
    }

    public T FirstOrDefaultEx(Func<T, bool> predicate)
    {
      lock (_lock) return this.FirstOrDefault(predicate);
    }

    /// <summary>Runs the action over a copy, so the action may change the collection.</summary>
    public void ForEachEx(Action<T> action)
    {
      List<T> copy;
      lock (_lock) copy = this.ToList();
      foreach (var item in copy)
        action(item);
    }
  }
}
