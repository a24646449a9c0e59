using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The color menu's palette: the first item of a page's color menu, holding the color picked in it.</summary>
  public class ColorPalette : Control
  {
    public static readonly DependencyProperty SelectedColorProperty =
      DependencyProperty.Register(nameof(SelectedColor), typeof(CIMColor), typeof(ColorPalette));

    public CIMColor SelectedColor
    {
      get => (CIMColor)GetValue(SelectedColorProperty);
      set => SetValue(SelectedColorProperty, value);
    }
  }
}
