/*
 * A last-in, first-out stack kept in an ObservableCollection whose index 0 is the top. Each change
 * to that collection is re-raised as this stack's CollectionChanged and as a PropertyChanged for
 * Value, so bindings see both the list and the current top. Enumeration runs from top to bottom.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  public class ObservableStack<T> : IEnumerable, INotifyCollectionChanged, INotifyPropertyChanged
  {
    public event NotifyCollectionChangedEventHandler CollectionChanged;
    public event PropertyChangedEventHandler PropertyChanged;
    private ObservableCollection<T> _obscoll = new();

    public ObservableStack()
    {
      _obscoll.CollectionChanged += Obscoll_CollectionChanged;
    }

    private void Obscoll_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      CollectionChanged?.Invoke(this, e);
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
    }
    public void Push(T s)
    {
      // Inserting at index 0 puts the newest item first, which is what makes Pop and Value return
      // it.
      _obscoll.Insert(0, s);
    }

    public T Pop()
    {
      // An empty stack returns default(T), such as null or 0, instead of throwing.
      if (_obscoll.Count == 0)
        return default;
      T result = _obscoll[0];
      _obscoll.RemoveAt(0);
      return result;
    }
    public IEnumerator GetEnumerator()
    {
      return _obscoll.GetEnumerator();
    }
    public T Value
    {
      get
      {
        // Unlike Pop, reading Value on an empty stack throws ArgumentOutOfRangeException from the
        // collection indexer.
        return _obscoll[0];
      }
    }
  }
}
