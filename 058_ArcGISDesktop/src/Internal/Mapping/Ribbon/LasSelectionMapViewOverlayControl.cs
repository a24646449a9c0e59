/*
 * Wraps a WPF element in a MapViewOverlayControl anchored at the top left with no offset, for the
 * viewer whose ID it stores. AddToView and RemoveFromView find that viewer's MapViewInternal and
 * add or remove the overlay on the UI thread, and they do nothing when the ID is negative or the
 * view is gone.
 */
using ArcGIS.Desktop.Mapping;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal class LasSelectionMapViewOverlayControl
  {
    private MapViewOverlayControl _mapOverlay;
    /// <summary>
    /// A negative ID means no view; both methods then do nothing.
    /// </summary>
    private int _viewId = -1;

    public LasSelectionMapViewOverlayControl(int viewId, FrameworkElement control)
    {
      _viewId = viewId;
      _mapOverlay = new MapViewOverlayControl(control, true, false, false, OverlayControlRelativePosition.TopLeft, 0.0, 0.0);
    }

    internal void RemoveFromView()
    {
      var mapView = _viewId >= 0 ? MapViewInternal.Find(_viewId) : null;
      if (mapView == null)
        return;

      if (_mapOverlay != null)
      {
        Utilities.RunOnUIThread<bool>(() => { return mapView.ToMapView().RemoveOverlayControl(_mapOverlay); });
      }
      // The overlay reference is dropped once the view is found, so a later call has no overlay to
      // remove.
      _mapOverlay = null;
    }
    internal void AddToView()
    {
      if (_viewId < 0)
        return;

      var mapView = MapViewInternal.Find(_viewId);
      if (mapView == null)
        return;
      var mv = mapView.ToMapView();

      Utilities.RunOnUIThread(() =>
      {
        mv?.AddOverlayControl(_mapOverlay);
      });
    }

  }
}
