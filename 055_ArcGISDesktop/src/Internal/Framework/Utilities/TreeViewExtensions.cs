using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// The tree views' selected items changed event: a view attaches its handler in markup and hears
  /// of each change of the tree's selection; the tree items' view model and visual ancestors and
  /// descendants of an element.
  /// </summary>
  public static class TreeViewExtensions
  {
    public static readonly RoutedEvent SelectedItemsChangedEvent = EventManager.RegisterRoutedEvent(
      "SelectedItemsChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TreeViewExtensions));

    private static readonly DependencyProperty RaisesSelectedItemsChangedProperty = DependencyProperty.RegisterAttached(
      "RaisesSelectedItemsChanged", typeof(bool), typeof(TreeViewExtensions), new PropertyMetadata(false));

    public static void AddSelectedItemsChangedHandler(DependencyObject d, RoutedEventHandler handler)
    {
      if (d is not UIElement element)
        return;
      element.AddHandler(SelectedItemsChangedEvent, handler);
      // The tree raises the event on each change of its selection, once however many handlers attach.
      if (d is System.Windows.Controls.TreeView tree && !(bool)tree.GetValue(RaisesSelectedItemsChangedProperty))
      {
        tree.SetValue(RaisesSelectedItemsChangedProperty, true);
        tree.SelectedItemChanged += (s, e) => tree.RaiseEvent(new RoutedEventArgs(SelectedItemsChangedEvent, tree));
      }
    }

    public static void RemoveSelectedItemsChangedHandler(DependencyObject d, RoutedEventHandler handler) =>
      (d as UIElement)?.RemoveHandler(SelectedItemsChangedEvent, handler);

    /// <summary>The view model of the tree item that holds the element (the element itself or an ancestor), null when none does.</summary>
    public static TreeViewItemViewModel GetTreeViewItemViewModel(this DependencyObject element)
    {
      var item = element as TreeViewItem ?? element.FindAncestor<TreeViewItem>();
      return (item?.Header ?? item?.DataContext) as TreeViewItemViewModel;
    }

    /// <summary>The nearest visual ancestor of the type, null when none.</summary>
    public static T FindAncestor<T>(this DependencyObject element) where T : DependencyObject
    {
      var parent = element == null ? null : VisualTreeHelper.GetParent(element);
      while (parent != null && parent is not T)
        parent = VisualTreeHelper.GetParent(parent);
      return parent as T;
    }

    /// <summary>The first visual descendant of the type (depth first), null when none.</summary>
    public static T FindVisualChild<T>(this DependencyObject element) where T : DependencyObject
    {
      if (element == null)
        return null;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
      {
        var child = VisualTreeHelper.GetChild(element, i);
        if (child is T found)
          return found;
        var descendant = child.FindVisualChild<T>();
        if (descendant != null)
          return descendant;
      }
      return null;
    }
  }
}
