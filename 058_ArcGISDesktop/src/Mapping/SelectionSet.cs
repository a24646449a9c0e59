using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The selected object IDs of map members: a member ID set that maps select and tell their
  /// selection changes with.
  /// </summary>
  public sealed class SelectionSet : MapMemberIDSet
  {
    internal SelectionSet(MapMemberIDSetInternal idSet) : base(idSet) { }

    /// <summary>A copy of the selection: the same members and object IDs, changed apart from it.</summary>
    public SelectionSet(SelectionSet selectionSet) : base(new MapMemberIDSetInternal(selectionSet.InternalIDSet.Map, selectionSet.InternalIDSet.ToDictionary())) { }

    /// <summary>The members that have object IDs in the selection.</summary>
    public IEnumerable<MapMember> MapMembers => InternalIDSet.MapMembers;

    /// <summary>Takes the member and all its object IDs out of the selection.</summary>
    public void RemoveAll(MapMember mapMember) => InternalIDSet.RemoveAll(mapMember);

    public static new SelectionSet FromDictionary<T>(Dictionary<T, IList<long>> dict) where T : MapMember =>
      new SelectionSet(MapMemberIDSetInternal.FromDictionary(dict));

    public static new SelectionSet FromDictionary<T>(Dictionary<T, List<long>> dict) where T : MapMember =>
      new SelectionSet(MapMemberIDSetInternal.FromDictionary(dict));

    public static new SelectionSet FromDictionary<T>(Dictionary<T, long[]> dict) where T : MapMember =>
      new SelectionSet(MapMemberIDSetInternal.FromDictionary(dict));

    /// <summary>A selection of the same members and object IDs as the ID set.</summary>
    public static SelectionSet FromMapMemberIDSet(MapMemberIDSet idSet) =>
      idSet == null ? null : new SelectionSet(idSet.InternalIDSet);

    public static bool IsNullOrEmpty(SelectionSet selectionSet) => selectionSet == null || selectionSet.IsEmpty;

    /// <summary>Each member paired with each of its object IDs.</summary>
    public static IEnumerable<(T MapMember, TU Oid)> Collapse<T, TU>(IEnumerable<(T, IEnumerable<TU>)> selection) =>
      MapMemberIDSetInternal.Collapse(selection);
  }
}
