using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  public static partial class EditingModuleInternal
  {
    /// <summary>Removes the overlay graphic with the id from the map view (nothing without a view or for -1).</summary>
    public static void RemoveOverlay(MapView mapView, int overlayId)
    {
      if (mapView?.MapViewInternal == null || overlayId < 0)
        return;
      mapView.MapViewInternal.RemoveOverlayGraphicAsync(overlayId);
    }
  }
}
