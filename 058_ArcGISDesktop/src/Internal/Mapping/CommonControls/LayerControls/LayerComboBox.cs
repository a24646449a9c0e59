using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.LayerControls
{
  /// <summary>
  /// The combo box of a map's layers that dialogs place in their markup (the timeline's add layer dialog); the markup
  /// sets none of its members.
  /// </summary>
  public class LayerComboBox : ComboBox
  {
  }
}
