using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// The combo box of the time zone, location source and project location pickers, whose views
  /// show their own list beside it; they use it as a combo box (its items, selection and drop-down).
  /// </summary>
  public class CustomPopupComboBox : ComboBox
  {
  }
}
