using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Builds a new <see cref="MapMemberIDSetInternal"/> from a copy of another set's object IDs,
  /// changed by set operations; the set it started from is left as it was.
  /// </summary>
  public partial class MapMemberIDSetBuilder
  {
    private readonly Map _map;
    private readonly Dictionary<MapMember, HashSet<long>> _ids;

    public MapMemberIDSetBuilder(MapMemberIDSetInternal idSet)
    {
      _map = idSet?.Map;
      _ids = idSet?.ToDictionary() ?? new Dictionary<MapMember, HashSet<long>>();
    }

    /// <summary>Adds one object ID of a member.</summary>
    public void Add(MapMember member, long oid)
    {
      if (!_ids.TryGetValue(member, out var set))
        _ids[member] = set = new HashSet<long>();
      set.Add(oid);
    }

    /// <summary>Adds the object IDs of the other set, member by member.</summary>
    public void Union(MapMemberIDSetInternal other)
    {
      foreach (var (member, oids) in other.ToEnumerableSet())
      {
        if (!_ids.TryGetValue(member, out var set))
          _ids[member] = set = new HashSet<long>();
        set.UnionWith(oids);
      }
    }

    /// <summary>Removes the object IDs of the other set; a member left with none is dropped.</summary>
    public void Subtract(MapMemberIDSetInternal other)
    {
      foreach (var (member, oids) in other.ToEnumerableSet())
      {
        if (!_ids.TryGetValue(member, out var set))
          continue;
        set.ExceptWith(oids);
        if (set.Count == 0)
          _ids.Remove(member);
      }
    }

    public MapMemberIDSetInternal ToMapMemberIDSet() =>
      new MapMemberIDSetInternal(_map, _ids.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.ToHashSet()));

    public MapMemberIDSet ToPublicMapMemberIDSet() => ToMapMemberIDSet().ToPublicMapMemberIDSet();
  }
}
