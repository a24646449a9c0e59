using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class MapMember
  {
    /// <summary>The URIs of the members, in their order.</summary>
    internal static string[] GetMapMemberPaths<T>(IEnumerable<T> mapMembers) where T : MapMember =>
      mapMembers.Select(member => member.URI).ToArray();

    /// <summary>The URIs of the members' maps, one for each member, in their order.</summary>
    internal static string[] GetMapPaths<T>(IEnumerable<T> mapMembers) where T : MapMember =>
      mapMembers.Select(member => member.Map.URI).ToArray();
  }
}
