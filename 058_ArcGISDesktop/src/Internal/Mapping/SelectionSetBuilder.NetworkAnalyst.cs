using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class SelectionSetBuilder
  {
    private Map _selectionMap;
    private string _selectionIdentifier;

    /// <summary>
    /// A builder that starts from the map's current selection; <see cref="Set"/> makes the built set
    /// the map's selection under the identifier, which the selection changed event then carries.
    /// </summary>
    public static Task<SelectionSetBuilder> QuerySelectionBuilder(Map map, string selectionIdentifier = null) =>
      QueuedTask.Run(() =>
      {
        var builder = new SelectionSetBuilder(map) { _selectionMap = map, _selectionIdentifier = selectionIdentifier };
        var current = map.GetSelection()?.InternalIDSet;
        if (current != null)
          builder._ids.Union(current);
        return builder;
      });

    /// <summary>The member's selected object IDs become the ones given.</summary>
    public void Update(MapMember member, long[] oids)
    {
      _ids.RemoveAll(member);
      foreach (long oid in oids ?? new long[0])
        _ids.Add(member, oid);
    }

    /// <summary>The member keeps no selected object ID.</summary>
    public void RemoveAll(MapMember member) => _ids.RemoveAll(member);

    /// <summary>Makes the built set the selection of the builder's map, under its identifier.</summary>
    public Task Set() => QueuedTask.Run(() => _selectionMap?.SetSelection(ToPublicSelectionSet(), _selectionIdentifier));
  }
}
