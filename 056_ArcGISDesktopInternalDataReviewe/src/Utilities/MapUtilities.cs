using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.Utilities
{
  /// <summary>
  /// The reviewer's ways into the mapping module: its internal and design view faces, the project's
  /// id, and the members, selections and data workspaces of a map.
  /// </summary>
  internal static class MapUtilities
  {
    internal static IInternalMappingModule InternalMapping => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    internal static IDesignViewItem DesignViewItem => FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;

    internal static int GetID(Project project) => project.GetID();

    /// <summary>The map's standalone tables, and with includeLayers its layers as well (all levels).</summary>
    internal static List<MapMember> GetMapMembers(Map map, bool includeLayers)
    {
      var mapMembers = new List<MapMember>();
      if (map == null)
        return mapMembers;
      if (includeLayers)
        mapMembers.AddRange(map.GetLayersAsFlattenedList());
      mapMembers.AddRange(map.StandaloneTables);
      return mapMembers;
    }

    internal static bool MapMembersHaveSelection(IEnumerable<MapMember> mapMembers) =>
      mapMembers.Any(mapMember => InternalMapping?.HasSelectedItems(mapMember) == true);

    /// <summary>
    /// The number of the layer's or table's selected features or rows, and of those highlighted
    /// (0, 0 for other members). Runs on the QueuedTask thread.
    /// </summary>
    internal static (int selected, int highlighted) GetMapMemberSelectionCount(MapMember mapMember)
    {
      long selected = mapMember switch
      {
        BasicFeatureLayer layer => layer.SelectionCount,
        StandaloneTable table => table.GetSelection()?.GetCount() ?? 0,
        _ => -1
      };
      if (selected < 0)
        return (0, 0);
      return ((int)selected, selected > 0 ? mapMember.GetHighlightCount() : 0);
    }

    /// <summary>Makes these features the layer's selection in its map.</summary>
    internal static Task SelectByFeatureIds(BasicFeatureLayer layer, long[] featureIds) =>
      QueuedTask.Run(() =>
      {
        layer.Map?.SetSelection(SelectionSet.FromDictionary(new Dictionary<MapMember, long[]> { { layer, featureIds } }));
      });

    /// <summary>
    /// The paths of the distinct workspaces (the DATABASE of each connection string) that the map's
    /// layers and tables draw from; a null map means the active one.
    /// </summary>
    internal static Task<List<string>> GetDataWorkspacesFromMap(Map map) =>
      QueuedTask.Run(() =>
      {
        map ??= MapView.Active?.Map;
        var paths = new List<string>();
        foreach (var mapMember in GetMapMembers(map, true))
        {
          if (mapMember.GetDataConnection() is not CIMStandardDataConnection connection)
            continue;
          string path = (connection.WorkspaceConnectionString ?? string.Empty).Split(';')
            .Select(pair => pair.Split(new[] { '=' }, 2))
            .Where(pair => pair.Length == 2 && pair[0].Trim().Equals("DATABASE", StringComparison.OrdinalIgnoreCase))
            .Select(pair => pair[1].Trim()).FirstOrDefault();
          if (!string.IsNullOrEmpty(path) && !paths.Contains(path, StringComparer.OrdinalIgnoreCase))
            paths.Add(path);
        }
        return paths;
      });
  }
}
