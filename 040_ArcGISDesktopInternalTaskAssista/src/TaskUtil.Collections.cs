using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal static partial class TaskUtil
  {
    /// <summary>A new observable collection of the items (empty for none).</summary>
    internal static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
    {
      return new ObservableCollection<T>(Safe(items));
    }

    /// <summary>The map's layers at any depth and, with includeTables, its standalone tables.</summary>
    internal static IEnumerable<MapMember> CollectMapMembersFromMap(Map map, bool includeTables)
    {
      if (map == null)
        return Enumerable.Empty<MapMember>();
      IEnumerable<MapMember> members = GetAllLayers(map);
      if (includeTables)
        members = members.Concat(GetAllTables(map));
      return members.ToList();
    }

    /// <summary>The map's layers and/or standalone tables by URI, with their names (as the action editors list them).</summary>
    internal static Dictionary<string, string> CollectMapMemberDictionaryFromMap(Map map, bool includeLayers, bool includeTables)
    {
      var members = new Dictionary<string, string>();
      if (map == null)
        return members;
      if (includeLayers)
        foreach (var layer in GetAllLayers(map))
          members[layer.URI] = layer.Name;
      if (includeTables)
        foreach (var table in GetAllTables(map))
          members[table.URI] = table.Name;
      return members;
    }

    /// <summary>The cursor of the part at the pack URI (its resources' cursor files).</summary>
    internal static System.Windows.Input.Cursor GetCursor(string uri)
    {
      var resource = System.Windows.Application.GetResourceStream(new System.Uri(uri, System.UriKind.Relative));
      return resource == null ? null : new System.Windows.Input.Cursor(resource.Stream);
    }
  }
}
