using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>The layers with, for each group layer, its layers and tables at any depth.</summary>
    public static List<MapMember> GetMapMembersAsFlattenedList(IEnumerable<Layer> layers)
    {
      var members = new List<MapMember>();
      foreach (var layer in layers ?? Enumerable.Empty<Layer>())
      {
        members.Add(layer);
        if (layer is GroupLayer group)
          members.AddRange(group.GetMapMembersAsFlattenedList());
      }
      return members;
    }

    /// <summary>Whether any of the layers (or of the members inside their group layers) has one of the URIs.</summary>
    public static bool ContainsMapMember(IEnumerable<Layer> layers, IEnumerable<string> uris)
    {
      var set = new HashSet<string>(uris ?? Enumerable.Empty<string>());
      return GetMapMembersAsFlattenedList(layers).Any(member => set.Contains(member.URI));
    }
  }
}
