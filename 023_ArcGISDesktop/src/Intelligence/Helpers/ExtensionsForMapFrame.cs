using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static class ExtensionsForMapFrame
    {
        /// <summary>The map view that the layout view draws the map frame in; null outside a layout view.</summary>
        internal static MapView GetMapView(this MapFrame mapFrame, LayoutView layoutView) => layoutView?.GetMapView(mapFrame);
    }
}
