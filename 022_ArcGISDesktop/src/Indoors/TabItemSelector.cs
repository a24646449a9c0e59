/*
 * Chooses the tab content template from the tab's view model type. The group tree and a null item
 * both get the groups template, the explore view model gets the explore template, and the layer
 * tree gets the layer-view template. Any other item returns null.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
public class TabItemSelector : DataTemplateSelector
  {
    public DataTemplate CategoriesGroupDataTemplate { get; set; }
    public DataTemplate ExploreCategoriesDataTemplate { get; set; }
    public DataTemplate CategoriesLayerViewDataTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
      {
        return CategoriesGroupDataTemplate;
      }
      else if (item is CategoriesGroupTreeViewModel)
      {
        return CategoriesGroupDataTemplate;
      }
      else if (item is ExploreCategoriesViewModel)
      {
        return ExploreCategoriesDataTemplate;
      }
      else if (item is ConfigureCategoriesLayers_TreeViewModel)
      {
        return CategoriesLayerViewDataTemplate;
      }
      return null;
    }
  }
}
