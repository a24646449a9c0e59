using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The community view's caches keyed by a community's key, as it passes CommunityInfoModel.Key:
  /// the community's long key, typed object as the selection interface gives it.
  /// </summary>
  internal static class CommunityKeyCallForms
  {
    internal static bool Contains(this HashSet<long> keys, object key) => keys.Contains((long)key);

    internal static bool Add(this HashSet<long> keys, object key) => keys.Add((long)key);

    internal static bool Remove(this HashSet<long> keys, object key) => keys.Remove((long)key);

    internal static void Add<TValue>(this Dictionary<long, TValue> cache, object key, TValue value) => cache.Add((long)key, value);
  }
}
