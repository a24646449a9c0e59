using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Read-only list that also holds, for each item, an object kept alive for as long as the list
  /// holds it.
  /// </summary>
  internal class value_reference_list<T> : IReadOnlyList<T>
  {
    private readonly List<T> m_items = new();
    //Keep references alive to owning object while these items are in the list, preventing destructor from being called
    private readonly List<object> m_refs = new();
    /// <summary>
    /// The value and its owner are added together, so both lists always keep the same length and
    /// index.
    /// </summary>
    internal void Add(T value, object obj)
    {
      m_items.Add(value);
      m_refs.Add(obj);
    }
    public T this[int index] => m_items[index];
    public int Count => m_items.Count();
    public IEnumerator<T> GetEnumerator()
    {
      return m_items.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
      return m_items.GetEnumerator();
    }
  }
}
