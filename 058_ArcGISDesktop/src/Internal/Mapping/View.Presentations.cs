using System;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    /// <summary>The element that hosts the view's viewer window (null while the view is in no pane or window).</summary>
    public virtual ViewerHost ViewerHost { get; set; }

    /// <summary>Raised when the viewer drew for the first time.</summary>
    public event EventHandler InitialDraw;

    /// <summary>Raised when the viewer starts a drawing.</summary>
    public event EventHandler ViewerDrawingStarted;

    private void RaiseInitialDraw() => InitialDraw?.Invoke(this, EventArgs.Empty);

    private void RaiseViewerDrawingStarted() => ViewerDrawingStarted?.Invoke(this, EventArgs.Empty);
  }
}
