using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class SelectionSetBuilder
  {
    /// <summary>Adds each of the object IDs of the member.</summary>
    public void Add(MapMember member, List<long> oids)
    {
      foreach (long oid in oids ?? new List<long>())
        _ids.Add(member, oid);
    }
  }
}
