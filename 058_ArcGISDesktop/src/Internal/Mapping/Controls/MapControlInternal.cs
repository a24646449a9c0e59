using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// A control that shows a view (a map view of a pane or of a mini-map) inside another pane. The view is set first
  /// (with its navigation), then InitializeComponent hosts the view's viewer in the control; Dispose lets the view go
  /// again (its owner disposes the view itself).
  /// </summary>
  public class MapControlInternal : ViewerControl, IDisposable
  {
    private View _activeView;

    /// <summary>The view the control shows. Setting another view takes the viewer host from the view shown before.</summary>
    public View ActiveView
    {
      get => _activeView;
      set
      {
        if (ReferenceEquals(_activeView, value))
          return;
        ReleaseViewerHost();
        _activeView = value;
      }
    }

    /// <summary>Hosts the active view's viewer in the control (the element the viewer's window is drawn into).</summary>
    public void InitializeComponent()
    {
      if (_activeView is not MapViewInternal mapView)
      {
        Content = null;
        return;
      }
      var host = new ViewerHost();
      mapView.ViewerHost = host;
      Content = host;
    }

    /// <summary>Lets the shown view go: its viewer is no longer hosted in the control.</summary>
    public void Dispose()
    {
      ReleaseViewerHost();
      _activeView = null;
    }

    private void ReleaseViewerHost()
    {
      if (_activeView is MapViewInternal mapView && ReferenceEquals(mapView.ViewerHost, Content))
        mapView.ViewerHost = null;
      Content = null;
    }
  }
}
