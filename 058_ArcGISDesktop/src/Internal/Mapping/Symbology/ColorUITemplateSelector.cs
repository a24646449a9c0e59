/*
 * Picks the horizontal or vertical layout for a ColorEditorVM by its Orientation; null or other
 * items get no template.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Template Selector class for ColorEditorControl.
  /// </summary>
  public class ColorUITemplateSelector : DataTemplateSelector
  {
    public DataTemplate Horizontal_DataTemplate { get; set; }
    public DataTemplate Vertical_DataTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return null;

      var timeColorVM = item as ColorEditorVM;
      if (timeColorVM == null)
        return null;
      // Any Orientation value other than Horizontal gets the vertical template, and Horizontal
      // gets the horizontal one.
      if (timeColorVM.Orientation != ColorEditorVM.ControlOrientation.Horizontal)
        return Vertical_DataTemplate;
      return Horizontal_DataTemplate;
    }
  };
}
