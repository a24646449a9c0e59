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
