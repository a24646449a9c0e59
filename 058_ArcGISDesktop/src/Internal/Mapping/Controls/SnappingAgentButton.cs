using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// The toggle of one snapping agent in a view's snapping tray (the layout's and the presentation's guides, elements,
  /// page and margins); the trays name it only, so it is the toggle button it is drawn as.
  /// </summary>
  public class SnappingAgentButton : ToggleButton
  {
  }
}
