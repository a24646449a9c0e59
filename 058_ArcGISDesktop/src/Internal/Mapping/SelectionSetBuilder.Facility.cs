using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The builder's calls of the utility network tools: the current selection read under a progressor, single ids tested and dropped, the built set made the map's selection.</summary>
  public partial class SelectionSetBuilder
  {
    /// <summary>A builder that starts from the map's current selection, read under the progressor.</summary>
    public static Task<SelectionSetBuilder> QuerySelectionBuilder(Map map, Progressor progressor, string selectionIdentifier) =>
      QueuedTask.Run(() =>
      {
        var builder = new SelectionSetBuilder(map) { _selectionMap = map, _selectionIdentifier = selectionIdentifier };
        var current = map.GetSelection()?.InternalIDSet;
        if (current != null)
          builder._ids.Union(current);
        return builder;
      }, progressor);

    /// <summary>Adds each of the object IDs of the member.</summary>
    public void Add(MapMember member, IEnumerable<long> oids)
    {
      foreach (long oid in oids ?? new long[0])
        _ids.Add(member, oid);
    }

    /// <summary>Whether the built set holds the member's object ID.</summary>
    public bool Contains(MapMember member, long oid) => _ids.ToMapMemberIDSet().Contains(member, oid);

    /// <summary>Drops the member's object ID from the built set.</summary>
    public void Remove(MapMember member, long oid)
    {
      var single = new MapMemberIDSetBuilder(new MapMemberIDSetInternal(_ids.ToMapMemberIDSet().Map));
      single.Add(member, oid);
      _ids.Subtract(single.ToMapMemberIDSet());
    }

    /// <summary>
    /// Makes the built set the selection of its map: added to the current selection or in its
    /// place; waitForCompletion blocks until the map has taken it.
    /// </summary>
    public void Set(bool addToSelection, bool waitForCompletion)
    {
      var map = _selectionMap ?? _ids.ToMapMemberIDSet().Map;
      if (map == null)
        return;
      var method = addToSelection ? SelectionCombinationMethod.Add : SelectionCombinationMethod.New;
      var task = QueuedTask.Run(() => map.SetSelection(ToPublicSelectionSet(), method));
      if (waitForCompletion)
        task.Wait();
    }

    /// <summary>The built set as a selection of its map.</summary>
    public SelectionSetInternal ToSelectionSet() => SelectionSetInternal.FromMapMemberIDSetInternal(_ids.ToMapMemberIDSet());
  }
}
