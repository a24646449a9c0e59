using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Chooses a container style by item type. Categories get a style without the IsExpanded binding.
  /// All other items get the group style.
  /// </summary>
  internal class CategoryViewItemsContainerStyleSelector : StyleSelector
  {
    public override Style SelectStyle(object item, DependencyObject container)
    {
      // The default style to be applied to the tree view group item
      string key = "TreeViewGroupItemStyle";

      //style to be applied to the tree view category item
      if (item is CategoryViewModel)
      {
        key = "TreeViewCategoryItemStyle";
      }

      FrameworkElement element = container as FrameworkElement;
      if (element == null)
      {
        return null;
      }
      return element.FindResource(key) as Style;
    }
  }
}
