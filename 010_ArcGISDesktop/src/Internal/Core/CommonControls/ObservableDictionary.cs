/*
 * Keeps each entry twice: a list that holds the order of adding, and a dictionary for fast
 * look-ups by key. Every change goes to both stores and then through OnChanged, which raises one
 * collection event and property events for the count, indexer, keys and values. Replacing a value
 * keeps the entry's place, and removing an entry closes its gap. The constructor that copies pairs
 * raises no events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// A dictionary that tells bound views when its entries change. It enumerates as key-value pairs
  /// in the order they were added.
  /// </summary>
  public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IReadOnlyDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
  {
    /// <summary>
    /// Every change updates both this list and _lookup, so they hold the same keys.
    /// </summary>
    private readonly List<KeyValuePair<TKey, TValue>> _items = new List<KeyValuePair<TKey, TValue>>();
    private readonly Dictionary<TKey, TValue> _lookup = new Dictionary<TKey, TValue>();

    public ObservableDictionary()
    {
    }

    public ObservableDictionary(IEnumerable<KeyValuePair<TKey, TValue>> dictionary)
    {
      foreach (var pair in dictionary)
      {
        _lookup.Add(pair.Key, pair.Value);
        _items.Add(pair);
      }
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    public event PropertyChangedEventHandler PropertyChanged;

    public int Count => _items.Count;

    public bool IsReadOnly => false;

    /// <summary>
    /// ConvertAll builds a new list on each read, in adding order, so changing that list leaves the
    /// dictionary as it is.
    /// </summary>
    public ICollection<TKey> Keys => _items.ConvertAll(p => p.Key);

    public ICollection<TValue> Values => _items.ConvertAll(p => p.Value);

    IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => Keys;

    IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => Values;

    public TValue this[TKey key]
    {
      get => _lookup[key];
      set
      {
        // A new key is appended and reported as Add at the last index. An existing key keeps its
        // place and is reported as Replace with its old pair. For example, with keys a and b,
        // setting b reports Replace at index 1.
        int index = IndexOf(key);
        var pair = new KeyValuePair<TKey, TValue>(key, value);
        _lookup[key] = value;
        if (index < 0)
        {
          _items.Add(pair);
          OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, pair, _items.Count - 1));
          return;
        }
        var old = _items[index];
        _items[index] = pair;
        OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, pair, old, index));
      }
    }

    public void Add(TKey key, TValue value)
    {
      // The dictionary is filled first, so a duplicate key throws before the list changes.
      _lookup.Add(key, value);
      var pair = new KeyValuePair<TKey, TValue>(key, value);
      _items.Add(pair);
      OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, pair, _items.Count - 1));
    }

    public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

    public bool Remove(TKey key)
    {
      int index = IndexOf(key);
      if (index < 0)
        return false;
      var old = _items[index];
      _items.RemoveAt(index);
      _lookup.Remove(key);
      OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, old, index));
      return true;
    }

    /// <summary>
    /// Removes the entry only when its value equals the pair's value as well as its key.
    /// </summary>
    public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

    public void Clear()
    {
      _items.Clear();
      _lookup.Clear();
      // Reset is raised because a clear reports no single items.
      OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public bool ContainsKey(TKey key) => _lookup.ContainsKey(key);

    public bool TryGetValue(TKey key, out TValue value) => _lookup.TryGetValue(key, out value);

    public bool Contains(KeyValuePair<TKey, TValue> item) =>
      _lookup.TryGetValue(item.Key, out var value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// A linear scan of the list, which gives the position the change events report.
    /// </summary>
    private int IndexOf(TKey key)
    {
      var comparer = EqualityComparer<TKey>.Default;
      return _items.FindIndex(p => comparer.Equals(p.Key, key));
    }

    private void OnChanged(NotifyCollectionChangedEventArgs args)
    {
      CollectionChanged?.Invoke(this, args);
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
      // "Item[]" is the name under which bound views watch the indexer.
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Keys)));
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Values)));
    }
  }
}
