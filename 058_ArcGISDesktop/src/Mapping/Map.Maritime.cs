using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  public partial class Map
  {
    /// <summary>Every layer of the map at any depth, then every standalone table at any depth.</summary>
    public List<MapMember> GetAllMapMembers() =>
      GetLayersAsFlattenedList().Cast<MapMember>().Concat(GetStandaloneTablesAsFlattenedList()).ToList();
  }
}
