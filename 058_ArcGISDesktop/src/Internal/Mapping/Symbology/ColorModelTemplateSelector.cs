/*
 * Chooses the XAML template for a color model editor by its runtime type, from seven template
 * properties set in markup; null or unmatched items get no template.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{


  public class ColorModelTemplateSelector : DataTemplateSelector
  {
    public DataTemplate RGBColor_DataTemplate { get; set; }
    public DataTemplate HSVColor_DataTemplate { get; set; }
    public DataTemplate CMYKColor_DataTemplate { get; set; }
    public DataTemplate GrayColor_DataTemplate { get; set; }
    public DataTemplate HSLColor_DataTemplate { get; set; }
    public DataTemplate LABColor_DataTemplate { get; set; }
    public DataTemplate SpotColor_DataTemplate { get; set; }

    /// <summary>
    /// The checks run in order and the first matching type wins, so the order counts only if one
    /// editor type derives from another.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return null;
      if (item is RGBColorEditorVM)
        return this.RGBColor_DataTemplate;
      else if (item is HSVColorEditorVM)
        return HSVColor_DataTemplate;
      else if (item is CMYKColorEditorVM)
        return CMYKColor_DataTemplate;
      else if (item is GrayColorEditorVM)
        return GrayColor_DataTemplate;
      else if (item is HSLColorEditorVM)
        return HSLColor_DataTemplate;
      else if (item is LABColorEditorVM)
        return LABColor_DataTemplate;
      else if (item is SpotColorEditorVM)
        return SpotColor_DataTemplate;
      return null;
    }
  };
}
