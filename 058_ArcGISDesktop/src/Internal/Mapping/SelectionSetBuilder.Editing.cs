using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The builder as the editing tools use it: a selection they read from the map, filter, extend
  /// with the features an edit made and set back, member by member or feature by feature.
  /// </summary>
  public partial class SelectionSetBuilder
  {
    /// <summary>The map's selection now, as a builder that can be set back.</summary>
    public static Task<SelectionSetBuilder> QuerySelection(Map map) => QuerySelectionBuilder(map);

    public static bool IsNullOrEmpty(SelectionSetBuilder selection) => selection == null || selection.Count() == 0;

    /// <summary>The count of the selected object IDs of all members.</summary>
    public int Count() => _ids.ToMapMemberIDSet().TotalCount();

    public IEnumerable<MapMember> MapMembers => _ids.ToMapMemberIDSet().MapMembers.ToList();

    /// <summary>The selected features of each layer.</summary>
    public IEnumerable<Tuple<Layer, IEnumerable<long>>> GetLayerSelection() =>
      _ids.ToMapMemberIDSet().ToEnumerableSet<Layer>().Select(pair => Tuple.Create(pair.MapMember, pair.Oids)).ToList();

    /// <summary>Each member with each of its object IDs, one pair a feature.</summary>
    public static IEnumerable<Tuple<T, TU>> Collapse<T, TU>(IEnumerable<Tuple<T, IEnumerable<TU>>> selection) =>
      (selection ?? Enumerable.Empty<Tuple<T, IEnumerable<TU>>>()).SelectMany(pair => pair.Item2.Select(oid => Tuple.Create(pair.Item1, oid)));

    /// <summary>Adds the IDs of the other builder; its map is taken when this one has none.</summary>
    public void Union(SelectionSetBuilder other)
    {
      if (other == null)
        return;
      _ids.Union(other._ids.ToMapMemberIDSet());
      _selectionMap ??= other._selectionMap;
    }
  }
}
