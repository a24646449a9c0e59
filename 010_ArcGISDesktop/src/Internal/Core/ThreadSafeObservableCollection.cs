using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// An observable collection that worker threads may change while views are bound to it: the
  /// *Ex members take the collection's lock, and bound views read it under the same lock.
  /// </summary>
  public class ThreadSafeObservableCollection<T> : ObservableCollection<T>
  {
    private readonly object _lock = new object();

    public ThreadSafeObservableCollection()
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
