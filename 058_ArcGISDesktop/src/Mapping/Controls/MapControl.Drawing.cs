using System;

namespace ArcGIS.Desktop.Mapping.Controls
{
  public partial class MapControl
  {
    /// <summary>Raised when the control's view starts drawing.</summary>
    public event EventHandler DrawStarted
    {
      add => GetMapControlView().ViewerDrawingStarted += value;
      remove => GetMapControlView().ViewerDrawingStarted -= value;
    }

    /// <summary>Raised when the control's view has finished drawing.</summary>
    public event EventHandler DrawComplete
    {
      add => GetMapControlView().ViewerDrawingCompleted += value;
      remove => GetMapControlView().ViewerDrawingCompleted -= value;
    }
  }
}
