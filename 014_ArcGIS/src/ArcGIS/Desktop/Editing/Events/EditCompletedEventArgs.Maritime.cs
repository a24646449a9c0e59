using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Events
{
  public sealed partial class EditCompletedEventArgs
  {
    /// <summary>The map members whose features the edit created, changed or deleted, each once.</summary>
    public IEnumerable<MapMember> Members =>
      Creates.ToDictionary().Keys.Concat(Modifies.ToDictionary().Keys).Concat(Deletes.ToDictionary().Keys).Distinct();

    /// <summary>Whether the edit deleted the map member's feature with the object id; null without a map member.</summary>
    public bool? FeatureDeleted(MapMember mapMember, long oid) => mapMember == null ? null : Deletes.Contains(mapMember, oid);
  }
}
