/*
 * Mirrors a TreeView's selection into a bindable SelectedItem dependency property. Once attached,
 * every SelectedItemChanged from the tree is copied into SelectedItem. When SelectedItem is set
 * from outside, the change callback only acts on a value that is itself a TreeViewItem container,
 * marking that container selected.
 */
using System.Windows;
using System.Windows.Controls; 
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Mapping
{
  internal class BindableSelectedItemBehavior : Behavior<TreeView>
  {
    public object SelectedItem
    {
      get { return (object)GetValue(SelectedItemProperty); }
      set { SetValue(SelectedItemProperty, value); }
    }

    public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register("SelectedItem", typeof(object), typeof(BindableSelectedItemBehavior),
            new UIPropertyMetadata(null,
                new PropertyChangedCallback(OnSelectedItemChanged)));

    /// <summary>
    /// This also fires when OnTreeViewSelectedItemChanged writes the property. A bound data object
    /// that is not a TreeViewItem falls through and selects nothing.
    /// </summary>
    static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var item = e.NewValue as TreeViewItem;
      if (item != null)
        item.SetValue(TreeViewItem.IsSelectedProperty, true);
    }

    protected override void OnAttached()
    {
      base.OnAttached();
      if (this.AssociatedObject != null)
        AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      if (this.AssociatedObject != null)
        AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
    }

    /// <summary>
    /// e.NewValue is whatever the tree reports, usually the data item.
    /// </summary>
    private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      this.SelectedItem = e.NewValue;
    }
  }
}
