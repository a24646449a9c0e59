using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    /// <summary>
    /// Raised when a control laid over the view (its time or range slider) is added or removed; the
    /// arguments are an <see cref="Controls.OverlayControlEventArgs"/>. A window that shows the view
    /// again (the presenter window) lays its own copy of the control over its copy of the view.
    /// </summary>
    public event EventHandler OverlayControlChanged;

    /// <summary>Tells the view's listeners that a control was laid over the view or taken away from it.</summary>
    internal void RaiseOverlayControlChanged(Controls.OverlayControlEventArgs args) => OverlayControlChanged?.Invoke(this, args);
  }
}
