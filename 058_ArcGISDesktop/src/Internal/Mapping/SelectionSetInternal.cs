using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A selection of a map: the selected object IDs of its members. It is read from the map (or
  /// from a selection buffer of the engine) and can be made the map's selection.
  /// </summary>
  public partial class SelectionSetInternal : MapMemberIDSetInternal
  {
    public SelectionSetInternal(Map map) : base(map) { }

    internal SelectionSetInternal(Map map, Dictionary<MapMember, HashSet<long>> dict) : base(map, dict) { }

    /// <summary>The same IDs as a selection of the set's map.</summary>
    public static SelectionSetInternal FromMapMemberIDSetInternal(MapMemberIDSetInternal idSet) =>
      idSet == null ? null : new SelectionSetInternal(idSet.Map, idSet.ToDictionary());

    /// <summary>
    /// The selection an engine selection buffer holds: for each member in turn, its ID, the count
    /// of its object IDs and then the object IDs. Members the map does not hold are passed over;
    /// a where clause, when given, is not applied to a buffer, which holds IDs only.
    /// </summary>
    public static SelectionSetInternal FromBuffer(Map map, long[] buffer, string whereClause)
    {
      var dict = new Dictionary<MapMember, HashSet<long>>();
      if (map != null && buffer != null)
      {
        var members = AllMembers(map).ToDictionary(m => (long)m.ID, m => m);
        int i = 0;
        while (i + 1 < buffer.Length)
        {
          long memberID = buffer[i++];
          long count = buffer[i++];
          var ids = new HashSet<long>();
          for (long n = 0; n < count && i < buffer.Length; n++)
            ids.Add(buffer[i++]);
          if (ids.Count > 0 && members.TryGetValue(memberID, out MapMember member))
            dict[member] = ids;
        }
      }
      return new SelectionSetInternal(map, dict);
    }

    /// <summary>
    /// The selection of the map now, of the given members only (null for all of them), on the
    /// worker thread.
    /// </summary>
    public static Task<SelectionSetInternal> QuerySelection(Map map, IEnumerable<MapMember> mapMembers, string whereClause = "") =>
      QueuedTask.Run(() =>
      {
        var selection = map?.GetSelection();
        var wanted = mapMembers?.ToHashSet();
        var dict = new Dictionary<MapMember, HashSet<long>>();
        if (selection != null)
        {
          foreach (var member in selection.ToDictionary().Keys)
          {
            if (wanted == null || wanted.Contains(member))
              dict[member] = selection[member].ToHashSet();
          }
        }
        return new SelectionSetInternal(map, dict);
      });

    public static new SelectionSetInternal Union(MapMemberIDSetInternal a, MapMemberIDSetInternal b) =>
      FromMapMemberIDSetInternal(MapMemberIDSetInternal.Union(a, b));

    public static new SelectionSetInternal Difference(MapMemberIDSetInternal a, MapMemberIDSetInternal b) =>
      FromMapMemberIDSetInternal(MapMemberIDSetInternal.Difference(a, b));

    /// <summary>The IDs the two sets both hold.</summary>
    public static SelectionSetInternal Intersect(MapMemberIDSetInternal a, MapMemberIDSetInternal b)
    {
      var dict = new Dictionary<MapMember, HashSet<long>>();
      if (!IsNullOrEmpty(a) && !IsNullOrEmpty(b))
      {
        foreach (var member in a.MapMembers)
        {
          if (!b.Contains(member))
            continue;
          var ids = a[member].Intersect(b[member]).ToHashSet();
          if (ids.Count > 0)
            dict[member] = ids;
        }
      }
      return new SelectionSetInternal(a?.Map ?? b?.Map, dict);
    }

    /// <summary>The selected features of each layer.</summary>
    public IEnumerable<(Layer Layer, IEnumerable<long> Oids)> GetLayerSelection() => ToEnumerableSet<Layer>();

    /// <summary>The selected features and rows of each map member.</summary>
    public IEnumerable<(MapMember MapMember, IEnumerable<long> Oids)> GetSelection() => ToEnumerableSet();

    /// <summary>Makes the set the selection of its map (on the worker thread).</summary>
    public Task Set() => QueuedTask.Run(() => Map?.SetSelection(SelectionSet.FromMapMemberIDSet(ToPublicMapMemberIDSet()), SelectionCombinationMethod.New));

    private static IEnumerable<MapMember> AllMembers(Map map)
    {
      IReadOnlyList<Layer> layers = map.GetLayersAsFlattenedList();
      return layers.Cast<MapMember>()
        .Concat(map.StandaloneTables)
        .Concat(layers.OfType<CompositeLayerWithTables>().SelectMany(l => l.StandaloneTables));
    }
  }
}
