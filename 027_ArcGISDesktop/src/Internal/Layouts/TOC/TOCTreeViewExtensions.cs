using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using QuaneniaSoftware.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  /// <summary>
  /// The layout contents' tree items as seen from an element of the tree (a click's or a double click's source).
  /// </summary>
  internal static class TOCTreeViewExtensions
  {
    /// <summary>The view model of the tree item that holds the element (the element itself or an ancestor); null when none does.</summary>
    internal static TreeViewItemViewModel GetTreeViewItemViewModel(this DependencyObject element)
    {
      var item = element as TreeViewItem ?? element?.GetAncestor<TreeViewItem>();
      return item?.Header as TreeViewItemViewModel;
    }
  }
}
