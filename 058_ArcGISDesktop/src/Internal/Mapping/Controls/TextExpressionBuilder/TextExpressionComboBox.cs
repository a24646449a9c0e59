using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  /// <summary>
  /// The combo box of a field's unique values that expression builders place in their markup (the
  /// statistical data collection's builder view); the markup sets none of its members.
  /// </summary>
  public class TextExpressionComboBox : ComboBox
  {
  }
}
