/*
 * Lets XAML bind to a TreeView's selected item, which the control itself exposes only as
 * read-only. Once attached, the behavior copies each new tree selection into its SelectedItem
 * dependency property. When that property is set from outside, a value that is a TreeViewItem
 * container is marked selected in the tree.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  public class BindableTreeViewSelectedItemBehavior : Behavior<TreeView>
  {
    public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register("SelectedItem", typeof(object),
        typeof(BindableTreeViewSelectedItemBehavior),
        new UIPropertyMetadata(null, OnSelectedItemChanged));

    public object SelectedItem
    {
      get { return GetValue(SelectedItemProperty); }
      set { SetValue(SelectedItemProperty, value); }
    }

    private static void OnSelectedItemChanged(DependencyObject sender,
        DependencyPropertyChangedEventArgs e)
    {
      // Only TreeViewItem containers are acted on; any other value, including null, leaves the
      // tree's selection as it is.
      var item = e.NewValue as TreeViewItem;
      if (item != null)
      {
        item.SetValue(TreeViewItem.IsSelectedProperty, true);
      }
    }

    protected override void OnAttached()
    {
      base.OnAttached();
      AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      // Detaching can run without an associated tree, so the unsubscribe is guarded.
      if (AssociatedObject != null)
        AssociatedObject.SelectedItemChanged -=
          OnTreeViewSelectedItemChanged;
    }

    private void OnTreeViewSelectedItemChanged(object sender,
        RoutedPropertyChangedEventArgs<object> e)
    {
      // This write also raises OnSelectedItemChanged, which re-selects the value only if it is a
      // container.
      SelectedItem = e.NewValue;
    }
  }
}
