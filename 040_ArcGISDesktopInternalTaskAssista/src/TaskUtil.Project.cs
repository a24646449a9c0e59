using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>The task assistant's lookups of the project's maps and map members, and its keys for them.</summary>
  internal static partial class TaskUtil
  {
    private const string CIMPathPrefix = "CIMPATH=";
    private const string CIMPathSuffix = ".xml";

    /// <summary>
    /// The key a task names a project item or map member by: its URI without the braces, the "CIMPATH="
    /// prefix and the ".xml" ending ("CIMPATH=map/parcels.xml" gives "map/parcels"); empty for no URI.
    /// </summary>
    internal static string TranslateURIToKey(string uri)
    {
      if (string.IsNullOrEmpty(uri))
        return "";
      string key = uri.Trim('{', '}');
      if (key.StartsWith(CIMPathPrefix, StringComparison.OrdinalIgnoreCase))
        key = key.Substring(CIMPathPrefix.Length);
      if (key.EndsWith(CIMPathSuffix, StringComparison.OrdinalIgnoreCase))
        key = key.Substring(0, key.Length - CIMPathSuffix.Length);
      return key;
    }

    /// <summary>Waits, checking every tenth of a second, until the condition holds.</summary>
    internal static async Task BlockUntil(Func<bool> condition)
    {
      while (!condition())
        await Task.Delay(100);
    }

    internal static bool IsEmpty<T>(ICollection<T> items)
    {
      return items == null || items.Count == 0;
    }

    internal static IEnumerable<MapProjectItem> GetAllMapProjectItems()
    {
      return Project.Current?.GetItems<MapProjectItem>() ?? Enumerable.Empty<MapProjectItem>();
    }

    internal static IReadOnlyList<Layer> GetAllLayers(Map map)
    {
      return map.GetLayersAsFlattenedList();
    }

    internal static IReadOnlyList<StandaloneTable> GetAllTables(Map map)
    {
      return map.GetStandaloneTablesAsFlattenedList();
    }

    /// <summary>The layer with this URI in the first loaded map that holds it; null when none does.</summary>
    internal static Layer FindLayerByPath(string uri)
    {
      foreach (Map map in LoadedMaps())
      {
        Layer layer = map.FindLayer(uri);
        if (layer != null)
          return layer;
      }
      return null;
    }

    /// <summary>The layer, or else the standalone table, with this URI in the loaded maps; null when none has it.</summary>
    internal static MapMember FindMapMemberByPath(string uri)
    {
      MapMember mapMember = FindLayerByPath(uri);
      if (mapMember != null)
        return mapMember;
      foreach (Map map in LoadedMaps())
      {
        mapMember = map.GetStandaloneTablesAsFlattenedList().FirstOrDefault(table => table.URI == uri);
        if (mapMember != null)
          return mapMember;
      }
      return null;
    }

    private static IEnumerable<Map> LoadedMaps()
    {
      return TaskAssistantModule.MappingInternal?.Maps ?? (IEnumerable<Map>)Array.Empty<Map>();
    }
  }
}
