using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Behaviors
{
  /// <summary>
  /// Makes a TreeView's selected item bindable both ways. When the bound SelectedItem changes, the
  /// item's TreeViewItem is found by descending only into the containers whose data the
  /// IsAncestorPredicate names as ancestors of the item (expanding them on the way) and selected.
  /// </summary>
  internal sealed class TreeViewBindableSelectionBehavior : Behavior<TreeView>
  {
    /// <summary>
    /// Answers whether the first item data is an ancestor of the second in the tree's hierarchy.
    /// </summary>
    public delegate bool HierarchyPredicate(object ancestorCandidateItemData, object targetItemData);

    public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(TreeViewBindableSelectionBehavior),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

    public object SelectedItem
    {
      get => GetValue(SelectedItemProperty);
      set => SetValue(SelectedItemProperty, value);
    }

    public static readonly DependencyProperty IsAncestorPredicateProperty = DependencyProperty.Register("IsAncestorPredicate", typeof(HierarchyPredicate), typeof(TreeViewBindableSelectionBehavior),
        new FrameworkPropertyMetadata(null, null));

    public HierarchyPredicate IsAncestorPredicate
    {
      get => (HierarchyPredicate)GetValue(IsAncestorPredicateProperty);
      set => SetValue(IsAncestorPredicateProperty, value);
    }

    protected override void OnAttached()
    {
      base.OnAttached();
      AssociatedObject.SelectedItemChanged += TreeView_SelectedItemChanged;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.SelectedItemChanged -= TreeView_SelectedItemChanged;
      base.OnDetaching();
    }

    private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      if (!Equals(SelectedItem, e.NewValue))
        SelectedItem = e.NewValue;
    }

    private static void OnSelectedItemChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      var behavior = depObj as TreeViewBindableSelectionBehavior;
      var treeView = behavior?.AssociatedObject;
      if (treeView == null || e.NewValue == null || Equals(treeView.SelectedItem, e.NewValue))
        return;

      var treeViewItem = behavior.FindContainer(treeView, e.NewValue);
      if (treeViewItem != null)
      {
        treeViewItem.IsSelected = true;
        treeViewItem.BringIntoView();
      }
    }

    private TreeViewItem FindContainer(ItemsControl parent, object itemData)
    {
      if (parent.ItemContainerGenerator.ContainerFromItem(itemData) is TreeViewItem found)
        return found;

      // Only the ancestors of the item are expanded and searched.
      foreach (var childData in parent.Items)
      {
        if (IsAncestorPredicate?.Invoke(childData, itemData) != true)
          continue;
        if (!(parent.ItemContainerGenerator.ContainerFromItem(childData) is TreeViewItem childContainer))
          continue;
        if (!childContainer.IsExpanded)
        {
          childContainer.IsExpanded = true;
          childContainer.UpdateLayout();
        }
        var result = FindContainer(childContainer, itemData);
        if (result != null)
          return result;
      }
      return null;
    }
  }
}
