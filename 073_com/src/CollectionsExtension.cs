/*
 * Extension methods on collections and dictionaries: bulk removal and retention that report
 * whether anything changed, dictionary copy and merge, lookups that return default or null instead
 * of throwing, and flattening a vector list into a float array.
 */
using System.Collections.Generic;

internal static class CollectionsExtension
{
  internal static bool RemoveAll<T>(this ICollection<T> c1, IEnumerable<T> c2)
  {
    var b = false;
    foreach (var e in c2)
      while (c1.Remove(e))
        b = true;
    return b;
  }

  /// <summary>
  /// Puts every entry of d2 into d1, replacing the values of keys d1 already has.
  /// </summary>
  internal static void AddAll<K, V>(this IDictionary<K, V> d1, IDictionary<K, V> d2)
  {
    foreach (var e in d2)
      d1[e.Key] = e.Value;
  }

  internal static bool RetainRange<T>(this ICollection<T> c1, ICollection<T> c2)
  {
    var b = false;
    // Snapshots c1 first so that removing from it does not disturb the enumeration.
    var v = new T[c1.Count];
    c1.CopyTo(v, 0);
    foreach (var e in v)
      if (!c2.Contains(e))
      {
        c1.Remove(e);
        b = true;
      }

    return b;
  }

  internal static TValue? TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key,
    out bool found)
  {
    found = dictionary.TryGetValue(key, out var v);
    return v;
  }

  internal static TValue? GetValueOrNull<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, object key)
    where TValue : class
  {
    // A key of another type returns null instead of failing to match.
    if (key is TKey tkey)
    {
      dictionary.TryGetValue(tkey, out var v);
      return v;
    }

    return null;
  }

  internal static void PutAll<TKey, TValue>(this IDictionary<TKey, TValue> d1, IDictionary<TKey, TValue> d2)
  {
    foreach (var key in d2.Keys)
      d1[key] = d2[key];
  }

  internal static void AddRange<T1, T2>(this ISet<T1> s, ICollection<T2> vs) where T2 : T1 =>
    com.esri.collections.CollectionUtilities.AddRange(s, vs);

  internal static void InsertRange<T>(this List<T> c, int index, ICollection<T> vs) => c.InsertRange(index, vs);

  internal static V Merge<K, V>(this IDictionary<K, V> d, K key, V value, System.Func<V, V, V> remappingFunction)
  {
    var newValue = d.TryGetValue(key, out var oldValue) ? remappingFunction(oldValue, value) : value;
    // A null merged value removes the key, so remappingFunction can delete entries.
    if (newValue == null)
      d.Remove(key);
    else
      d[key] = newValue;
    return newValue;
  }

  internal static bool ContainsObject<T>(this ICollection<T> c, object v) => (v is T vt) && c.Contains(vt);

  internal static float[] ToSimpleArray(this List<com.esri.math.Vector3Df> l)
  {
    // Three floats per vector, e.g. two vectors fill six slots in component order.
    var buf = new float[l.Count * 3];
    var i = 0;
    foreach (var p in l)
    {
      buf[i++] = p.c[0];
      buf[i++] = p.c[1];
      buf[i++] = p.c[2];
    }

    return buf;
  }
}
