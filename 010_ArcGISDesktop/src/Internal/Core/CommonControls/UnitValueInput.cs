using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// The box of a value in one unit (a distance, for example) that pages place by name; the page's
  /// own text box style (its text, typing and pasting handlers) reaches the box inside it.
  /// </summary>
  public class UnitValueInput : UserControl
  {
    public UnitValueInput()
    {
      Content = new TextBox();
    }
  }
}
