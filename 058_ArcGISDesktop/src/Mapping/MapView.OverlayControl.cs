namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>Shows an overlay's control over the view.</summary>
    public void AddOverlayControl(IMapViewOverlayControl overlayControl) => AddOverlayControl(overlayControl.Control);

    /// <summary>Removes an overlay's control from the view; false when the view did not show it.</summary>
    public bool RemoveOverlayControl(IMapViewOverlayControl overlayControl) => RemoveOverlayControl(overlayControl.Control);
  }
}
