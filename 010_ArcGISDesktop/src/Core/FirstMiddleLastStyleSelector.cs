/*
 * Styles each ListBox item by its position, fetching the single, first, middle or last style from
 * the list's resources.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  class FirstMiddleLastStyleSelector : StyleSelector
  {
    public override Style SelectStyle(object item, DependencyObject container)
    {
      var lb = ItemsControl.ItemsControlFromItemContainer(container) as ListBox;
      var index = lb.ItemContainerGenerator.IndexFromContainer(container);
      var count = lb.Items.Count;

      // Checked first because a lone item is both first and last; with three items, indexes 0, 1
      // and 2 get first, middle and last.
      if (count == 1)
      {
        return lb.FindResource("SingleItemStyle") as Style;
      }

      if (index == 0)
      {
        return lb.FindResource("FirstItemStyle") as Style;
      }

      if (index == count - 1)
      {
        return lb.FindResource("LastItemStyle") as Style;
      }

      return lb.FindResource("MiddleItemStyle") as Style;
    }
  }
}
