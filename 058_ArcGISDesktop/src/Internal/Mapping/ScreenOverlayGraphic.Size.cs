using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal partial class ScreenOverlayGraphic
  {
    /// <summary>The graphic changed its size: its box is emptied until the view draws it again and sets it.</summary>
    public void InvalidateGraphicSize() => OBB.Set(new RectangleD(), Matrix.Identity, Matrix.Identity);
  }
}
