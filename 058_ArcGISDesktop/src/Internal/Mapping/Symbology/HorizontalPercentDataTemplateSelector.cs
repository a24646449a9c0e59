/*
 * Picks a ColorEditorVM layout from the type of its current color: a spot color gets the vertical
 * template, any other color the horizontal one.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Template Selector class for ColorEditorControl HorizontalPercent property.
  /// </summary>
  public class HorizontalPercentDataTemplateSelector : DataTemplateSelector
  {
    public DataTemplate Horizontal_DataTemplate { get; set; }
    public DataTemplate Vertical_DataTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return null;

      var colorEditorVM = item as ColorEditorVM;
      if (colorEditorVM == null)
        return null;
      // A null Color is not a CIMSpotColor, so it also gets the horizontal template; items that
      // aren't a ColorEditorVM get null.
      if (!(colorEditorVM.Color is ArcGIS.Core.CIM.CIMSpotColor))
        return Horizontal_DataTemplate;
      return Vertical_DataTemplate;
    }
  };
}
