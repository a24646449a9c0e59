using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>A mouse button pressed over a viewer, handed to the viewer's active feedback.</summary>
  public class ViewerMouseButtonEventArgs : EventArgs
  {
    /// <summary>The WPF mouse event (the button, the click count, the position).</summary>
    public MouseButtonEventArgs MouseButtonEventArgs { get; set; }
  }
}
