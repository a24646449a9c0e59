using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  // The calls the fiducial editor (071) makes on its map controls' views.
  public partial class MapControlView
  {
    /// <summary>The repository id under which the map controls' temporary project is known to the engine.</summary>
    public const int TempProjectId = 3482;

    /// <summary>Handles key presses in the view (the virtual-key code and its flags).</summary>
    public Action<IntPtr, IntPtr> CustomKeyDownHandler { get; set; }

    /// <summary>The handler that takes the view's mouse down in place of its feedback (null for none).</summary>
    public Action<object> CustomMouseDown { get; private set; }

    public void SetCustomMouseDown(Action<object> handler) => CustomMouseDown = handler;

    /// <summary>Loads the content into the view (as the control does when its content is set).</summary>
    public Task SetContentAsync(MapControlContent content)
    {
      SetContent(content);
      return Task.CompletedTask;
    }

    /// <summary>Shows the layers in place of the view's own (the content keeps the view's extent).</summary>
    public void UpdateLayers(CIMBaseLayer[] layers) => SetContent(new MapControlContent(layers, Extent));

    /// <summary>The view's camera: its centre at its scale (null while it shows nothing).</summary>
    public Camera ViewCamera
    {
      get
      {
        var extent = Extent;
        return extent == null || MapScale == null ? null : new Camera(extent.Center.X, extent.Center.Y, 0, 0, 0, 0, MapScale.Value, extent.SpatialReference);
      }
    }

    /// <summary>Centres the view on the camera's point at its scale.</summary>
    public Task SetCameraAsync(Camera camera)
    {
      var extent = Extent;
      if (camera != null && extent != null)
      {
        ZoomTo(extent.CenterAt(camera.X, camera.Y));
        SetMapScale(camera.Scale);
      }
      return Task.CompletedTask;
    }

    public void ZoomToFullExtent() => _viewer?.ZoomToFullExtent(0);

    /// <summary>Draws the geometry with the symbol over the view; disposing the result removes it.</summary>
    public IDisposable AddOverlay(Geometry geometry, CIMSymbolReference symbol) =>
      new DisposeRemoveGraphicOverlay(this, AddOverlayGraphic(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(MapView.ToOverlayGraphic(geometry, symbol))));
  }
}
