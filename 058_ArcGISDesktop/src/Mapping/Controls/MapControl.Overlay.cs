using System.Windows;

namespace ArcGIS.Desktop.Mapping.Controls
{
  public partial class MapControl
  {
    private UIElement _overlayControl;

    /// <summary>A control shown over the view (the fiducial editor's centre viewer shows its coordinate system icon).</summary>
    public UIElement OverlayControl
    {
      get => _overlayControl;
      set
      {
        var view = GetMapControlView();
        if (_overlayControl != null)
          view.RemoveOverlayControl(_overlayControl);
        _overlayControl = value;
        if (value != null)
          view.AddOverlayControl(value);
      }
    }
  }
}
