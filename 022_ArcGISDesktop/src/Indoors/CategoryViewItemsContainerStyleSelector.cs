/*
 * Chooses a tree item container style by item type: a category view model gets the category item
 * style, any other item the group style, looked up through the container's resources.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Indoors
{

  internal class CategoryViewItemsContainerStyleSelector : System.Windows.Controls.StyleSelector
  {
    public override Style SelectStyle(object item, DependencyObject container)
    {
      var sResourceName = "TreeViewGroupItemStyle"; // default

      if (item is CategoryViewModel)
        sResourceName = "TreeViewCategoryItemStyle";

      var FE = container as FrameworkElement;
      // Resources can only be looked up from a FrameworkElement, so any other container gets no
      // style.
      if (FE == null)
        return null;

      return (FE.FindResource(sResourceName) as Style);
    }
  }
}
