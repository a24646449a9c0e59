using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Map panes opened through the application's pane collection.</summary>
  public static class MapFrameworkExtender
  {
    /// <summary>Opens a new map pane on the map and makes it the active pane.</summary>
    public static Task<IMapPane> CreateMapPaneAsync(this PaneCollection panes, Map map, MapViewingMode viewingMode = MapViewingMode.Map)
    {
      var mapPane = MappingModule.Current.CreateMapPane(map?.URI, viewingMode);
      (mapPane as Pane)?.Activate();
      return Task.FromResult(mapPane);
    }

    /// <summary>Opens a new map pane on the map in its default viewing mode and sends its view to the bookmark (when the view is made).</summary>
    public static async Task<IMapPane> CreateMapPaneAsync(this PaneCollection panes, Map map, Bookmark bookmark)
    {
      var mapPane = await panes.CreateMapPaneAsync(map, map?.DefaultViewingMode ?? MapViewingMode.Map);
      mapPane?.MapView?.ZoomTo(bookmark);
      return mapPane;
    }
  }
}
