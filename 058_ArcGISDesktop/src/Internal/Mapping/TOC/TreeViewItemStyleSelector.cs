using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>Gives the items of a contents tree the contents' item style, found from the item's container.</summary>
  public class TreeViewItemStyleSelector : StyleSelector
  {
    public override Style SelectStyle(object item, DependencyObject container) =>
      (container as FrameworkElement)?.TryFindResource("TOCTreeViewItemStyle") as Style;
  }
}
