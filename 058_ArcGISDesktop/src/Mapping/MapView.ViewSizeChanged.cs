using System;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>Raised when the view's window changes its size (the internal view's event, handed on).</summary>
    internal event EventHandler ViewSizeChanged
    {
      add { if (MapViewInternal != null) MapViewInternal.ViewSizeChanged += value; }
      remove { if (MapViewInternal != null) MapViewInternal.ViewSizeChanged -= value; }
    }
  }
}
