/*
 * Chooses a combo box item template: an empty string item gets the separator template, and every
 * other item, null and non-strings included, gets the item template.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal class SeparatorComboBoxTemplateSelector : DataTemplateSelector
  {
    public DataTemplate ItemTemplate { get; set; }

    public DataTemplate SeparatorTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var separatorItem = item as string;
      if (separatorItem != null && String.IsNullOrEmpty(separatorItem))
        return SeparatorTemplate;

      return ItemTemplate;
    }
  }
}
