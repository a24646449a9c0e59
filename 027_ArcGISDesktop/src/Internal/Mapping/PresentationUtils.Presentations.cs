using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The presentations' helpers over the mapping part's views: the internal view of a map view or map pane, the data
  /// layers, a map's bookmarks, the graphics layers' state and the full screen caption of the video export sizes.
  /// </summary>
  internal static partial class PresentationUtils
  {
    /// <summary>The internal view of the map view.</summary>
    internal static MapViewInternal FromMapView(MapView mapView) => mapView?.MapViewInternal;

    /// <summary>The internal view of the map pane with the pane's caption and the view's map; empty for a pane that is no map pane.</summary>
    internal static (MapViewInternal View, string name, string mapURI) FromMapPane(IMapPane mapPane)
    {
      var view = FromMapView(mapPane?.MapView);
      return (view, mapPane?.Caption, view?.MapURI);
    }

    /// <summary>A layer that draws data of its own: an operational layer that is neither a group nor a graphics layer.</summary>
    internal static bool IsDataLayer(Layer layer) =>
      layer != null && !(layer is GroupLayer) && !(layer is GraphicsLayer) && layer.MapLayerType == MapLayerType.Operational;

    /// <summary>The bookmarks of the project's map of the path (none where the project has no such map).</summary>
    internal static Task<IEnumerable<Bookmark>> GetBookmarks(string mapPath) => QueuedTask.Run(() =>
    {
      var mapItem = Project.Current?.GetItems<MapProjectItem>().FirstOrDefault(item => item.Path == mapPath);
      return (IEnumerable<Bookmark>)mapItem?.GetMap()?.GetBookmarks()?.ToList() ?? Enumerable.Empty<Bookmark>();
    });

    /// <summary>The state that a view's pane holds while its map has graphics layers.</summary>
    internal static string GetGraphicsLayersExistStateID() => "esri_mapping_graphicsLayersExistState";

    /// <summary>The caption of the full screen size among the video export sizes (the size's key follows it).</summary>
    internal static string GetLocalizedFullScreenString() => AnimationRes.ScreenOverlayPresetFullScreen + " ";
  }
}
