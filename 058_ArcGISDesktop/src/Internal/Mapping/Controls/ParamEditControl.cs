using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// The overlay in the view that shows and edits the values of an interactive analysis item.
  /// </summary>
  internal class ParamEditControl : UserControl
  {
  }
}
