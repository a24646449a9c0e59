using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>
    /// Makes the selection the map's selection under the identifier; the engine hands the identifier
    /// back with the selection's completion, and the selection changed event carries it, so that the
    /// selection's maker can tell its own change. The engine takes each member's selection as the
    /// member's ID, the count and the object IDs.
    /// </summary>
    public void SetSelection(SelectionSet selection, string selectionIdentifier)
    {
      var packed = new List<long>();
      foreach (var (member, oids) in selection?.InternalIDSet?.ToEnumerableSet() ?? new List<(MapMember, IEnumerable<long>)>())
      {
        var ids = new List<long>(oids);
        packed.Add(member.ID);
        packed.Add(ids.Count);
        packed.AddRange(ids);
      }
      RunInQuerySession((service, session) =>
        service.SetSelection(session, packed.ToArray(), SelectionCombinationMethod.New, false, false, selectionIdentifier ?? string.Empty));
    }
  }
}
