using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// The overlay in the view that moves an interactive analysis item.
  /// </summary>
  internal class JoystickControl : UserControl
  {
  }
}
