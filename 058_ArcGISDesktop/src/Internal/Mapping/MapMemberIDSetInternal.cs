using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// An immutable dictionary from <see cref="MapMember"/> to <see cref="HashSet{T}"/> of <see cref="long"/> object ids.
  /// </summary>
  public class MapMemberIDSetInternal
  {
    /// <summary>
    /// Each member maps to a HashSet, so an id appears at most once per member. Callers get copies
    /// through ToDictionary, never this field.
    /// </summary>
    private Dictionary<MapMember, HashSet<long>> MapMemberIDSetDict { get; } = [];

    /// <summary>
    /// The given dictionary is kept without copying. Null becomes an empty set.
    /// </summary>
    internal MapMemberIDSetInternal(Map map, Dictionary<MapMember, HashSet<long>> dict)
    {
      Map = map;
      MapMemberIDSetDict = dict ?? [];
    }
    /// <summary>
    /// Creates a new instance of <see cref="MapMemberIDSetInternal"/> from a specific <see cref="Map"/>.
    /// </summary>
    /// <param name="map">The map from which <see cref="MapMember"/> are supposed to be from.</param>
    public MapMemberIDSetInternal(Map map)
    {
      // The dictionary starts empty from the property initializer.
      Map = map;
    }
    /// <summary>
    /// Creatres a new instance from a dictionary of <see cref="MapMember"/> to the associated <see cref="long"/> object ids.
    /// </summary>
    /// <param name="dict">Dictionary of <see cref="MapMember"/> to collection of <see cref="long"/> object ids. This cannot be null.
    /// <para>If <see cref="MapMember"/> are not from the same map, an exception is thrown.</para>
    /// <para>If <see cref="long"/> object ids are negative, an exceptino is thrown.</para>
    /// </param>
    /// <exception cref="ArgumentException">Thrown if not all <see cref="MapMember"/> are from the same map.</exception>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="dict"/> is null.</exception>
    public static MapMemberIDSetInternal FromDictionary<T, ListType>(Dictionary<T, ListType> dict)
      where T : MapMember
      where ListType : IEnumerable<long>
    {
      if (dict == null)
        throw new ArgumentNullException(nameof(dict));

      // An empty dictionary skips all checks and yields an empty set.
      var fMapMember = dict.Keys.FirstOrDefault();
      if (fMapMember != null)
      {
        foreach (T key in dict.Keys)
        {
          // Each key's Map is compared with the first key's Map.
          if (key.Map != fMapMember.Map)
            throw new ArgumentException("All MapMembers must be from the same map.", nameof(dict));

          // A single negative id, such as -1, rejects the whole dictionary.
          if (dict[key].All(oid => oid >= 0) == false)
            throw new ArgumentException($"Object IDs cannot be negative. Found in: {key.Name}", nameof(dict));
        }
      }

      // The ids are copied into new HashSets, so duplicates collapse. For example, a list [5, 5,
      // 7] becomes {5, 7}.
      return new MapMemberIDSetInternal(fMapMember?.Map, dict.ToDictionary(kvp => (MapMember)kvp.Key, kvp => kvp.Value.ToHashSet()));
    }

    /// <summary>
    /// Determines whether the id set is null or empty.
    /// </summary>
    /// <param name="idSet"></param>
    /// <returns></returns>
    public static bool IsNullOrEmpty(MapMemberIDSetInternal idSet)
    {
      // A set holding a member with no ids is not empty, because IsEmpty counts members, not ids.
      return idSet == null || idSet.IsEmpty;
    }
    /// <summary>
    /// Collapses nested IEnumerable of ids into a flat sequence of pairs
    /// </summary>
    public static IEnumerable<(T MapMember, TU Oid)> Collapse<T, TU>(IEnumerable<(T, IEnumerable<TU>)> orig)
    {
      // For example, [(L, {1, 2}), (M, {3})] gives (L,1), (L,2), (M,3).
      return orig.Safe().SelectMany(pair => pair.Item2.Select(u => (pair.Item1, u)));
    }

    /// <summary>
    /// Creates a union of 2 MapMemberIDSets. This returns a new MapMemberIDSet.
    /// </summary>
    /// <param name="a">Left <see cref="MapMemberIDSetInternal"/>.</param>
    /// <param name="b">Right <see cref="MapMemberIDSetInternal"/>.</param>
    /// <returns>New union <see cref="MapMemberIDSetInternal"/>.</returns>
    public static MapMemberIDSetInternal Union(MapMemberIDSetInternal a, MapMemberIDSetInternal b)
    {
      // When one side is empty, the other instance itself is returned, not a copy. When both are
      // empty, a new empty set is returned.
      if (IsNullOrEmpty(a) && IsNullOrEmpty(b))
        return new MapMemberIDSetInternal(default);

      if (IsNullOrEmpty(a))
        return b;

      if (IsNullOrEmpty(b))
        return a;

      var builder = new MapMemberIDSetBuilder(a);
      builder.Union(b);

      return builder.ToMapMemberIDSet();
    }

    /// <summary>
    /// Subtract 2 MapMemberIDSets. This returns a new MapMemberIDSet.
    /// </summary>
    /// <param name="a">Left <see cref="MapMemberIDSetInternal"/>.</param>
    /// <param name="b">Right <see cref="MapMemberIDSetInternal"/>.</param>
    /// <returns>New difference <see cref="MapMemberIDSetInternal"/>.</returns>
    public static MapMemberIDSetInternal Difference(MapMemberIDSetInternal a, MapMemberIDSetInternal b)
    {
      if (IsNullOrEmpty(a) && IsNullOrEmpty(b))
        return new MapMemberIDSetInternal(default);

      // An empty left side leaves nothing to subtract from, so the result is empty whatever b
      // holds.
      if (IsNullOrEmpty(a))
        return new MapMemberIDSetInternal(default);

      if (IsNullOrEmpty(b))
        return a;

      var builder = new MapMemberIDSetBuilder(a);
      builder.Subtract(b);

      return builder.ToMapMemberIDSet();
    }

    /// <summary>
    /// The map the members are from.
    /// </summary>
    public Map Map { get; private set; }

    /// <summary>
    /// Gets whether or not this is an empty selection set, i.e., no selected object IDs exist.
    /// </summary>
    public bool IsEmpty => MapMemberIDSetDict.Count == 0;

    /// <summary>
    /// Returns the total number of object IDs in this set that belong to layers.
    /// </summary>
    /// <returns>The cumulative count of all object IDs associated with the layers of this set.</returns>
    public int Count()
    {
      // Counts only Layer members. For example, a layer with 3 ids and a non-layer member with 2
      // ids gives 3, while TotalCount() gives 5.
      return MapMemberIDSetDict
        .Where(s => s.Key is Layer)
        .Select(s => s.Value.Count).Sum();
    }

    /// <summary>
    /// Returns the number of object IDs in this set for the member or 0 if none exist,
    /// </summary>
    /// <param name="member"></param>
    /// <returns>The count of object IDs associated with the member.</returns>
    public int TotalCount(MapMember member)
    {
      // A null member throws. A member absent from the set gives 0.
      if (member == null)
        throw new ArgumentNullException(nameof(member));

      if (!MapMemberIDSetDict.ContainsKey(member))
        return 0;

      return MapMemberIDSetDict[member].Count;
    }
    /// <summary>
    /// Get the total number of oids across all map members
    /// </summary>
    public int TotalCount()
    {
      return MapMemberIDSetDict.Select(s => s.Value.Count).Sum();
    }

    /// <summary>
    /// Gets collections of unique <see cref="MapMember"/> (which can be <see cref="Layer"/>) in this id set.
    /// </summary>
    public IEnumerable<MapMember> MapMembers => MapMemberIDSetDict.Keys;

    /// <summary>
    /// Gets collections of unique <see cref="Layer"/> in this id set.
    /// </summary>
    public IEnumerable<Layer> Layers => MapMembers.OfType<Layer>();

    /// <summary>Drops the member and all its object IDs from the set.</summary>
    internal void RemoveAll(MapMember member) => MapMemberIDSetDict.Remove(member);

    /// <summary>
    /// Determines if the mapMember is in this selection set.
    /// </summary>
    /// <param name="member">The map member to check against.</param>
    /// <returns>True if the member is in the set.</returns>
    public bool Contains(MapMember member)
    {
      if (member == null)
        throw new ArgumentNullException(nameof(member));

      // True even when the member's id set is empty.
      return MapMemberIDSetDict.ContainsKey(member);
    }
    /// <summary>
    /// Determines if the mapMember and oid is in this selection set.
    /// </summary>
    /// <param name="member">The map member to check against.</param>
    /// <param name="oid">The object id to check against</param>
    /// <returns>True if the member and oid is in the set.</returns>
    public bool Contains(MapMember member, long oid)
    {
      if (member == null)
        throw new ArgumentNullException(nameof(member));

      return MapMemberIDSetDict.ContainsKey(member) && MapMemberIDSetDict[member].Contains(oid);
    }

    /// <summary>
    /// Gets the total number of object ids currently in this set that belong to <paramref name="member"/>.
    /// </summary>
    /// <param name="member">A <see cref="Layer"/> in this set</param>
    /// <returns>Returns the count of selected rows for this mapMember, or 0 if this mapMember is not present in this set</returns>
    public int GetCount(MapMember member)
    {
      if (member == null)
        throw new ArgumentNullException(nameof(member));

      if (!MapMemberIDSetDict.ContainsKey(member))
        return 0;

      return MapMemberIDSetDict[member].Count;
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    public override string ToString()
    {
      var empty = true;
      var sbSelect = new StringBuilder();
      // Members with no ids are skipped. For example, ids 1 and 2 on one member and 5 on another
      // give "A[1,2], B[5]". Order follows dictionary enumeration. A set with no ids prints
      // "empty".
      foreach (var layer in MapMemberIDSetDict.Keys)
      {
        var set = true;
        var sbValues = new StringBuilder();
        foreach (var id in MapMemberIDSetDict[layer])
        {
          sbValues.AppendFormat(set ? "{0}" : ",{0}", id);
          set = false;
        }

        if (!set)
        {
          sbSelect.AppendFormat(empty ? "{0}[{1}]" : ", {0}[{1}]", SelectionSetUtils.GetMapMemberID(layer), sbValues);
          empty = false;
        }
      }

      return !empty ? sbSelect.ToString() : "empty";
    }

    /// <summary>
    /// Gets the IEnumerable of object ids for the corresponding map member.
    /// </summary>
    /// <param name="member">The <see cref="MapMember"/></param>
    /// <returns>Collection of ids. If the given MapMember is not present in the idset, returns an empty collection.</returns>
    public IEnumerable<long> this[MapMember member]
    {
      get
      {
        if (member == null)
          throw new ArgumentNullException(nameof(member));

        // Returns the stored set itself, not a copy.
        if (MapMemberIDSetDict.ContainsKey(member))
          return MapMemberIDSetDict[member];

        return [];
      }
    }

    /// <summary>
    /// Converts the object ids (unordered) to a <see cref="IEnumerable{MapMember, IEnumerable{long}}"/>.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="MapMember"/> of interest.</typeparam>
    /// <returns>An <see cref="IEnumerable{T}"/> of <see cref="MapMember"/> alongside the associated ids as <see cref="IEnumerable{long}"/></returns>
    /// <example>
    /// Here's an example to convert oids to <see cref="IEnumerable{FeatureLayer}"/>.
    /// <code>
    /// var enumerable = idSet.ToEnumerableSet&lt;FeatureLayer&gt;();
    /// </code>
    /// </example>
    public IEnumerable<(T MapMember, IEnumerable<long> Oids)> ToEnumerableSet<T>()
      where T : MapMember
    {
      // Members not of type T are dropped. For example, ToEnumerableSet<FeatureLayer>() leaves out
      // tables and other layer types.
      return MapMemberIDSetDict
        .Where(i => i.Key is T)
        .Select(i => ((T)i.Key, i.Value.AsEnumerable()));
    }

    /// <summary>
    /// Converts the object ids (unordered) to a <see cref="IEnumerable{MapMember, IEnumerable{long}}"/>
    /// of all <see cref="MapMember"/>.
    /// </summary>
    /// <returns>An <see cref="IEnumerable{T}"/> of <see cref="MapMember"/> alongside the associated ids as <see cref="IEnumerable{long}"/></returns>
    public IEnumerable<(MapMember MapMember, IEnumerable<long> Oids)> ToEnumerableSet()
    {
      return MapMemberIDSetDict
        .Select(i => (i.Key, i.Value.AsEnumerable()));
    }

    /// <summary>
    /// Converts the MapMemberIDSet to a dictionary mapping each MapMember to a HashSet of object IDs.
    /// </summary>
    public Dictionary<MapMember, HashSet<long>> ToDictionary()
    {
      // Copies each HashSet, so edits to the result do not reach this set.
      return MapMemberIDSetDict
          .ToDictionary(kvp => kvp.Key, kvp => kvp.Value.ToHashSet());
    }

    /// <summary>
    /// Converts the MapMemberIDSet to a dictionary mapping a specified MapMember type T to a List of object IDs.
    /// </summary>
    internal Dictionary<T, List<long>> ToDictionary<T>() where T : MapMember
    {
      // Ids come out as lists in HashSet enumeration order, which is unspecified.
      return MapMemberIDSetDict
          .Where(kvp => kvp.Key is T)
          .ToDictionary(kvp => (T)kvp.Key, kvp => kvp.Value.ToList());
    }

    /// <summary>
    /// Converts this <see cref="MapMemberIDSetInternal"/> to a <see cref="MapMemberIDSetBuilder"/>.
    /// This allows you to modify/edit the selection set in a mutable way.
    /// </summary>
    /// <returns>A <see cref="MapMemberIDSetBuilder"/> instance.</returns>
    public MapMemberIDSetBuilder ToBuilder()
    {
      return new MapMemberIDSetBuilder(this);
    }

    public MapMemberIDSet ToPublicMapMemberIDSet()
    {
      return new MapMemberIDSet(this);
    }

    private IReadOnlyCollection<long> GetObjectIDs(MapMember member)
    {
      if (member == null)
        throw new ArgumentNullException(nameof(member));

      return MapMemberIDSetDict.ContainsKey(member) ? MapMemberIDSetDict[member] : Array.Empty<long>();
    }

    private bool Equals(MapMemberIDSetInternal other)
    {
      if (MapMemberIDSetDict.Count != other.MapMemberIDSetDict.Count)
        return false;

      foreach (var pair in MapMemberIDSetDict)
      {
        var member = pair.Key;
        var ids = pair.Value;
        // A member missing from other makes the sets differ, even when its id set here is empty.
        if (!other.MapMemberIDSetDict.ContainsKey(member))
          return false;
        var otherIds = other.GetObjectIDs(member);

        if ((ids != null || otherIds != null) && (ids is null || otherIds == null || ids.Count != otherIds.Count || !ids.SetEquals(otherIds)))
          return false;
      }

      return true;
    }

    public override bool Equals(object obj)
    {
      // A null argument is never equal.
      if (obj is null)
        return false;

      if (ReferenceEquals(this, obj))
        return true;

      if (obj.GetType() != GetType())
        return false;

      return Equals((MapMemberIDSetInternal)obj);
    }

    public override int GetHashCode()
      => unchecked(MapMemberIDSetDict.Aggregate(MapMemberIDSetDict.Count, (h, kvp) => h ^ (kvp.Key.GetHashCode() * 31 + kvp.Value.Count)));

    public static bool operator ==(MapMemberIDSetInternal left, MapMemberIDSetInternal right)
    {
      if (ReferenceEquals(left, right))
        return true;

      if (left is null)
        return false;

      if (right is null)
        return false;

      // This resolves to the static object.Equals. After its own null checks, it calls the
      // Equals(object) override on left.
      return Equals(left, right);
    }

    public static bool operator !=(MapMemberIDSetInternal left, MapMemberIDSetInternal right) => !(left == right);
  }
}
