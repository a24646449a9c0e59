using System;
using System.Windows;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
  // A MapView interaction tool to grab a mouse event and publish it
  internal class ImageLinkViewerNavigation : Internal.Mapping.Controls.ViewerNavigation
  {
    public ImageLinkViewerNavigation(Internal.Mapping.View view, System.Windows.Input.Cursor cursor = null)
      : base(view, cursor)
    {
    }

    protected override Internal.Mapping.Controls.ViewerMouseAction CreateLeftMouseAction()
    {
      // Replaces the default left-click behaviour with one that publishes the clicked map point.
      return new ImageLinkViewerLeftMouseAction(_view, ViewHwnd);
    }
  }

  // MapView mouse action to publish the clicked map point
  public sealed class ImageLinkViewerLeftMouseAction : Internal.Mapping.Controls.MapViewerLeftMouseAction
  {

    public ImageLinkViewerLeftMouseAction(Internal.Mapping.View view, IntPtr viewHwnd)
      : base(view, viewHwnd)
    {
    }

    protected override bool Execute()
    {
      try
      {
        // MapView instance
        var mapView = (_view as Internal.Mapping.MapViewInternal)?.ToMapView();
        // Views that are not map views fall back to the default left-click behaviour.
        if (mapView == null)
        {
          return base.Execute();
        }

        MapPoint mapPoint = null;

        //create the map point
        var x = _initialPoint.Value.X;
        var y = _initialPoint.Value.Y;
        Point clientPoint = new Point
        {
          X = x,
          Y = y
        };

        // ClientToMap runs on the queued worker thread; the task is not awaited, so the point is
        // published after this method returns.
        QueuedTask.Run(() =>
        {
          var point = mapView?.ClientToMap(clientPoint);

          //create map point and flip the y to workaround ClientToMap bug
          mapPoint = ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(point.X, point.Y * -1, null);

          CreateImageLinkFromMapClickEvent.Publish(mapPoint);

          Drone2MapLogger.Error(mapPoint.ToJson());
        });

        // swallow left button mouse up event by returning true
        return true;
      }
      catch (Exception ex)
      {
        Drone2MapLogger.Error(ex, nameof(ImageLinkViewerLeftMouseAction), nameof(Execute));
      }
      // False is returned only when setting up the click throws.
      return false;
    }
  }
}
