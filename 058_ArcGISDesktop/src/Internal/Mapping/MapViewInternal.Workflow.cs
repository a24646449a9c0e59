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

    /// <summary>Clears the selection of the view's map and the viewer's selection feedback.</summary>
    public void ClearSelection() => ClearSelection(true);
  }
}
