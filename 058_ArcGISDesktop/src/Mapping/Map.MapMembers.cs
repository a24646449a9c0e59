using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>The map's layers at any depth, then its standalone tables at any depth.</summary>
    public IReadOnlyList<MapMember> GetMapMembersAsFlattenedList() =>
      GetLayersAsFlattenedList().Cast<MapMember>().Concat(GetStandaloneTablesAsFlattenedList()).ToList();
  }
}
