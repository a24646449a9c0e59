using System.Linq;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The module's map views: the internal view of the active map pane, the public view of each
  /// internal view, and the lookup of a view by its viewer id.
  /// </summary>
  internal sealed partial class MappingModule
  {
    private static readonly ConditionalWeakTable<MapViewInternal, MapView> _publicMapViews = new ConditionalWeakTable<MapViewInternal, MapView>();

    /// <summary>The internal view of the active map pane (null when no map view is active).</summary>
    internal static MapViewInternal ActiveMapViewInternal { get; set; }

    /// <summary>The contents of the active map view.</summary>
    internal static MapTOC ActiveTOC => GetPublicMapView(ActiveMapViewInternal)?.TOC;

    /// <summary>The public view bound to an internal view (one for each internal view).</summary>
    internal static MapView GetPublicMapView(MapViewInternal mapView)
    {
      return mapView == null ? null : _publicMapViews.GetValue(mapView, v => new MapView(v));
    }

    /// <summary>The internal view a public view is bound to.</summary>
    internal static MapViewInternal GetInternalMapView(MapView mapView) => mapView?.MapViewInternal;

    /// <summary>The view of an open map pane whose viewer has the id (null when none has).</summary>
    internal MapViewInternal FindMapViewInternal(int viewerId)
    {
      return FrameworkApplication.Panes?.OfType<IMapPane>().Select(pane => pane.MapView?.MapViewInternal)
        .FirstOrDefault(view => view != null && view.ViewerID == viewerId);
    }
  }
}
