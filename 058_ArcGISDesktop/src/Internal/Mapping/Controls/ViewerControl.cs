using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>A control that hosts a viewer (the native window of a view) in a pane or window; the map control is one, and the presentation's full screen windows show the viewer of the one they are given.</summary>
  public class ViewerControl : ContentControl
  {
  }
}
