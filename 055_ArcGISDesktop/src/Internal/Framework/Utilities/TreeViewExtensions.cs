using System.Windows;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// The tree views' selected items changed event: a view attaches its handler in markup and hears
  /// of each change of the tree's selection.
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
  }
}
