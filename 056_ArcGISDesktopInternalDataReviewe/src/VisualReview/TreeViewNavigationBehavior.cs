using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
  /// <summary>
  /// Used by a WPF TreeView control to help back propogate selection to any upstream ViewModels.
  /// </summary>
  /// <remarks>
  /// This approach is preferred as it means you don't need to adjust the mechanism by which 
  /// your tooltemplate content gets is 'DataContext'.
  /// </remarks>
  internal class TreeViewNavigationBehavior : Behavior<TreeView>
  {
    /// <summary>
    /// Identifies the first TreeViewItemViewModel property.
    /// </summary>
    public static readonly DependencyProperty FirstItemProperty =
        DependencyProperty.Register(
        "FirstItem", typeof(TreeViewItemViewModel), typeof(TreeViewNavigationBehavior),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, BringItemIntoView));

    /// <summary>
    /// Identifies the last TreeViewItemViewModel property.
    /// </summary>
    public static readonly DependencyProperty LastItemProperty =
        DependencyProperty.Register(
        "LastItem", typeof(TreeViewItemViewModel), typeof(TreeViewNavigationBehavior),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, BringItemIntoView));

    /// <summary>
    /// Gets or sets the selected TreeViewItemViewModel.
    /// </summary>
    public TreeViewItemViewModel FirstItem
    {
      get { return (TreeViewItemViewModel)GetValue(FirstItemProperty); }
      set { SetValue(FirstItemProperty, value); }
    }

    /// <summary>
    /// Gets or sets the selected TreeViewItemViewModel.
    /// </summary>
    public TreeViewItemViewModel LastItem
    {
      get { return (TreeViewItemViewModel)GetValue(LastItemProperty); }
      set { SetValue(LastItemProperty, value); }
    }

    #region Implementation

    /// <summary>
    /// This looks up a non-public WPF method by reflection. If it is not found, the field is null
    /// and CallEnsureGenerator does nothing.
    /// </summary>
    private static readonly MethodInfo EnsureGeneratorMethodInfo =
        typeof(Panel).GetMethod("EnsureGenerator", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Recursively searches for the specified TreeViewItemViewModel and brings it into view
    /// by expanding all of its ancestors (even if they are virtualized).
    /// </summary>
    /// <param name="obj">The dependency object.</param>
    /// <param name="e">The event args containg the selected item.</param>
    private static void BringItemIntoView(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      // A null value, or one of another type, is ignored. Setting the same item again raises no
      // change, so it is not brought back into view.
      var item = e.NewValue as TreeViewItemViewModel;
      if (item == null) return;

      var behavior = (TreeViewNavigationBehavior)obj;
      var tree = behavior.AssociatedObject as TreeView;
      if (tree == null) return;

      // expand all the ancestors
      var expansionStack = new List<TreeViewItemViewModel> { item };
      TreeViewItemViewModel parent = item;
      while ((parent = parent.Parent) != null)
      {
        expansionStack.Insert(0, parent);
      }

      ItemsControl container = tree;

      foreach (var node in expansionStack)
      {
        // first try the easy way
        var treeItem = container.ItemContainerGenerator.ContainerFromItem(node) as TreeViewItem;

        // A virtualized item has no container until the panel generates it, so the panel is forced
        // to realize that index.
        if (treeItem == null)
        {
          // force the ItemContainerGenerator to fully initialize
          container.ApplyTemplate();
          var itemsPresenter = container.Template.FindName("ItemsHost", container) as ItemsPresenter;
          if (itemsPresenter != null)
          {
            itemsPresenter.ApplyTemplate();
          }
          else
          {
            // The Tree template has not named the ItemsPresenter, 
            // so walk the descendents and find the child.
            container.UpdateLayout();
          }

          var itemsHostPanel = FindVisualChild<VirtualizingPanel>(container, true);
          if (itemsHostPanel != null)
          {
            // Ensure that the generator for this panel has been created.
            CallEnsureGenerator(itemsHostPanel);
            var index = container.Items.IndexOf(node);
            // A node that is not among this container's items leaves treeItem null, and the walk
            // stops.
            if (-1 < index)
            {
              itemsHostPanel.BringIndexIntoViewPublic(index);
              treeItem = container.ItemContainerGenerator.ContainerFromItem(node) as TreeViewItem;
            }
          }
        }

        // if still could not find the container, we are out of luck
        if (treeItem == null) return;

        // The target itself is only scrolled into view, never expanded.
        if (node == item)
        {
          // The expanding node becomes the container for the TreeViewItemViewModel that must be brought into view.
          treeItem.BringIntoView();
          return;
        }

        // expand this node and update the container for the next node
        treeItem.IsExpanded = true;
        // Each expanded item becomes the container searched for the next level.
        container = treeItem;
      }
    }

    /// <summary>
    /// Searches the visual tree to find the first object of the specified visual child type.
    /// </summary>
    /// <typeparam name="T">The visual child type.</typeparam>
    /// <param name="element">The element whose decendents are searched.</param>
    /// <param name="recurse">true to recursively search; otherwise, false.</param>
    /// <returns>
    /// The first visual child of the specified type or null.
    /// </returns>
    /// <remarks>
    /// The visual tree must be realized before searching.
    /// </remarks>
    private static T FindVisualChild<T>(UIElement element, bool recurse) where T : UIElement
    {
      // Depth-first search. A direct child of type T wins over deeper matches in the children that
      // come before it.
      if (element != null)
      {
        int childCount = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);

        for (int ii = 0; ii < childCount; ++ii)
        {
          // Retrieve the child element at the specified index value
          var child = System.Windows.Media.VisualTreeHelper.GetChild(element, ii);

          var tChild = child as T;
          if (tChild != null)
          {
            return tChild;
          }

          if (recurse)
          {
            T grandChild = FindVisualChild<T>(System.Windows.Media.VisualTreeHelper.GetChild(element, ii) as UIElement, recurse);
            if (grandChild != null)
            {
              return grandChild;
            }
          }
              // fine to ignore 'else'
            }
      }

      return null;
    }

    /// <summary>
    /// Calls the protected virtual EnsureGenerator method.
    /// </summary>
    /// <param name="panel">The items host panel.</param>
    private static void CallEnsureGenerator(Panel panel)
    {
      // Invoked with no arguments. Any exception thrown by the method is passed on to the caller.
      if (panel != null && null != EnsureGeneratorMethodInfo)
      {
        EnsureGeneratorMethodInfo.Invoke(panel, null);
      }
    }
    #endregion
  }
}
