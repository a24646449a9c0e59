// Stand-in for the mappers of the yFiles WPF graph library (yWorks.Graph; not served by the package
// registry), written from the link chart (023) calls: maps that attach values to graph items, kept in
// the graph's registry under a tag.
using System;
using System.Collections.Generic;

namespace yWorks.Graph
{
  /// <summary>A map from keys (usually graph items) to values; an unset key gives the default value.</summary>
  public interface IMapper<in K, V>
  {
    V this[K key] { get; set; }
  }

  /// <summary>A mapper that keeps its values in a dictionary.</summary>
  public class DictionaryMapper<K, V> : IMapper<K, V>
  {
    private readonly Dictionary<K, V> _values = new Dictionary<K, V>();

    public V this[K key]
    {
      get { return key != null && _values.TryGetValue(key, out V value) ? value : DefaultValue; }
      set { _values[key] = value; }
    }

    /// <summary>The value of keys that were never set.</summary>
    public V DefaultValue { get; set; }

    public IEnumerable<KeyValuePair<K, V>> Entries => _values;

    public void Clear()
    {
      _values.Clear();
    }
  }

  /// <summary>Computes the value of a key.</summary>
  public delegate V MapperDelegate<in K, out V>(K key);

  internal sealed class DelegateMapper<K, V> : IMapper<K, V>
  {
    private readonly MapperDelegate<K, V> _getter;

    internal DelegateMapper(MapperDelegate<K, V> getter)
    {
      _getter = getter;
    }

    public V this[K key]
    {
      get { return _getter(key); }
      set { throw new NotSupportedException("A mapper that computes its values cannot be set."); }
    }
  }

  /// <summary>The mappers of a graph, by tag.</summary>
  public interface IMapperRegistry
  {
    DictionaryMapper<K, V> CreateMapper<K, V>(object tag);

    IMapper<K, V> CreateDelegateMapper<K, V>(object tag, MapperDelegate<K, V> getter);

    IMapper<K, V> GetMapper<K, V>(object tag);

  }

  internal sealed class MapperRegistry : IMapperRegistry
  {
    private readonly Dictionary<object, object> _mappers = new Dictionary<object, object>();

    public DictionaryMapper<K, V> CreateMapper<K, V>(object tag)
    {
      var mapper = new DictionaryMapper<K, V>();
      _mappers[tag] = mapper;
      return mapper;
    }

    public IMapper<K, V> CreateDelegateMapper<K, V>(object tag, MapperDelegate<K, V> getter)
    {
      var mapper = new DelegateMapper<K, V>(getter);
      _mappers[tag] = mapper;
      return mapper;
    }

    /// <summary>The mapper registered under the tag, or null when there is none of these types.</summary>
    public IMapper<K, V> GetMapper<K, V>(object tag)
    {
      return _mappers.TryGetValue(tag, out object mapper) ? mapper as IMapper<K, V> : null;
    }

  }
}
