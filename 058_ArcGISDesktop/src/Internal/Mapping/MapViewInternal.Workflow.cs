using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>
    /// Sends the viewer to the camera of the bookmark; false without a viewer or a bookmark camera.
    /// The viewer takes the camera at once, so <paramref name="animate"/> has no effect.
    /// </summary>
    public Task<bool> ZoomToBookmark(Bookmark bookmark, bool animate)
    {
      CIMViewCamera camera = bookmark?.GetDefinition()?.Camera;
      if (camera == null || !_isViewerCreated || !(_viewer is IMapViewer viewer))
        return Task.FromResult(false);
      viewer.GoTo(new CameraInfo(camera), false);
      UpdateZoomReadout();
      return Task.FromResult(true);
    }

    /// <summary>
    /// Ends the view's own event subscriptions and closes its pop-ups; called once the viewer is shut
    /// down (UninitializeView), when the view is not shown again.
    /// </summary>
    public void Dispose()
    {
      SelectionSettingsChangedEvents.Unsubscribe(OnSelectionSettingsChanged);
      ArcGIS.Desktop.Framework.Events.ActiveToolChangedEvent.Unsubscribe(OnToolChanged);
      if (_selectionCountResetToken != null)
      {
        MapSelectionChangedEvent.Unsubscribe(_selectionCountResetToken);
        _selectionCountResetToken = null;
      }
      ClosePopups();
    }
  }
}
