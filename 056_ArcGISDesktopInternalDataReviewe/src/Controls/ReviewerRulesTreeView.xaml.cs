/*
 * Drives a checkable tree of reviewer rules and keeps its own list of checked rule items, updated
 * on each checkbox change and exposed read-only through CheckedRules. Holding Ctrl while changing
 * a checkbox copies its value to sibling items: to every sibling, or only to the other selected
 * ones when several siblings are selected. Pressing Space toggles the checkboxes of the
 * multi-selected items held by the tree's root view model. A guarded RequestBringIntoView handler
 * scrolls to an item's template panel instead of the whole item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  /// <summary>
  /// Interaction logic for ReviewerRulesTreeView.xaml
  /// </summary>
  internal partial class ReviewerRulesTreeView
  {
    /// <summary>
    /// Set while TreeViewItem_RequestBringIntoView calls BringIntoView, which raises the same event
    /// again; while it is set, the nested call returns at once, and every path through the handler
    /// clears it.
    /// </summary>
    private bool _reintrancy;
    /// <summary>
    /// UpdateSelectedItemsCollection keeps this list free of duplicates; items appear in the order
    /// they were first checked.
    /// </summary>
    private List<ReviewerRulesTreeViewItemViewModel> _listCheckedRules = new List<ReviewerRulesTreeViewItemViewModel>();

    #region Constructor

    public ReviewerRulesTreeView()
    {
      InitializeComponent();
    }

    #endregion

    public ReadOnlyCollection<ReviewerRulesTreeViewItemViewModel> CheckedRules
    {
      get
      {
        // AsReadOnly wraps the list rather than copying it, so callers see later check changes
        // through the same wrapper.
        return _listCheckedRules.AsReadOnly();
      }
    }

    #region Event Handlers

    private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      if (TreeView.Items.Count > 0)
      {
        TreeView.UpdateLayout();
      }
    }

    private void CheckBox_Clicked(object sender, RoutedEventArgs e)
    {
      // Puts keyboard focus back on the tree instead of leaving it on the clicked checkbox.
      TreeView.Focus();
    }

    private void CheckBox_Changed(object sender, RoutedEventArgs e)
    {
      ReviewerRulesTreeViewItemViewModel changedCheckboxItemViewModel = (e.Source as CheckBox).DataContext as ReviewerRulesTreeViewItemViewModel;
      UpdateSelectedItemsCollection(changedCheckboxItemViewModel);

      if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
      {
        // Apply the user's checkbox selection to all other checkboxes

        // Get the root level TreeViewItem that this checkbox belongs to.
        TreeViewItem treeViewItem = VisualUpwardSearch(sender as DependencyObject);
        if (treeViewItem == null)
          return;

        ReviewerRulesTreeViewItemViewModel reviewerRulesTreeViewItemViewModel = treeViewItem.Header as ReviewerRulesTreeViewItemViewModel;
        if (reviewerRulesTreeViewItemViewModel == null)
          return;

        // The clicked row's own selection decides the mode. The selected siblings are counted only
        // when that row is selected, and counting stops above 1 because only "more than one"
        // matters.
        bool isCurrentItemSelected = reviewerRulesTreeViewItemViewModel.IsSelected;
        long selectedCount = 0;
        object rulesTreeData = DataContext;
        if (rulesTreeData == null)
          return;

        bool userOverrideValue = (sender as CheckBox).IsChecked.Value;

        if (reviewerRulesTreeViewItemViewModel.Parent != null)
        {
          ObservableCollection<TreeViewItemViewModel> categories = reviewerRulesTreeViewItemViewModel.Parent.Children;
          if (isCurrentItemSelected)
          {
            // Determine how many items are selected.
            foreach (TreeViewItemViewModel item in categories)
            {
              ReviewerRulesTreeViewItemViewModel reviewerRulesTreeViewItemViewModelChk = item as ReviewerRulesTreeViewItemViewModel;
              if (reviewerRulesTreeViewItemViewModelChk.IsSelected)
              {
                selectedCount++;
                if (selectedCount > 1)
                {
                  break;
                }
              }
            }
          }
          // Example: for siblings A, B and C with A and C selected, Ctrl-clicking A changes only
          // C. If A is not selected, selectedCount stays 0 and both B and C get A's value.
          foreach (TreeViewItemViewModel item in categories)
          {
            ReviewerRulesTreeViewItemViewModel reviewerRulesTreeViewItemViewModelChk = item as ReviewerRulesTreeViewItemViewModel;
            if (selectedCount > 1)
            {
              // More than 1 item is selected.  Only change the value
              // of the other selected items.  Otherwise, all other items will be changed.
              if (reviewerRulesTreeViewItemViewModelChk != null &&
                  reviewerRulesTreeViewItemViewModelChk != reviewerRulesTreeViewItemViewModel &&
                  reviewerRulesTreeViewItemViewModelChk.IsSelected)
              {
                (item as ReviewerRulesTreeViewItemViewModel).IsChecked = userOverrideValue;
              }
            }
            else
            {
              // Change all of the checkboxes on their siblings
              if (reviewerRulesTreeViewItemViewModelChk != null &&
                  reviewerRulesTreeViewItemViewModelChk != reviewerRulesTreeViewItemViewModel)
              {
                (item as ReviewerRulesTreeViewItemViewModel).IsChecked = userOverrideValue;
              }
            }
          }
        }
      }
    }

    private TreeViewItem VisualUpwardSearch(DependencyObject source)
    {
      // Climbs the visual tree to the nearest TreeViewItem, which may be the source itself;
      // returns null when there is none.
      while (source != null && !(source is TreeViewItem))
        source = VisualTreeHelper.GetParent(source);

      return source as TreeViewItem;
    }

    private void UpdateSelectedItemsCollection(ReviewerRulesTreeViewItemViewModel item)
    {
      if (item != null)
      {
        if (item.IsChecked)
        {
          // The Contains checks make adding and removing idempotent, so repeated Checked or
          // Unchecked events for the same item leave one entry or none.
          if (!_listCheckedRules.Contains(item))
            _listCheckedRules.Add(item);
        }
        else
        {
          if (_listCheckedRules.Contains(item))
            _listCheckedRules.Remove(item);
        }
      }
    }

    private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
      if (_reintrancy)
      {
        return;
      }
      _reintrancy = true;
      FrameworkElement element = sender as FrameworkElement;

      if (element != null)
      { // We only have item views, so the first element is the actual TreeViewItem control.  
        DependencyObject child = VisualTreeHelper.GetChild(element, 0);
        if (child != null)
        {
          // We only have item templates, so the second element references the ItemTemplate of the control.
          DependencyObject grandChild = VisualTreeHelper.GetChild(child, 0);

          FrameworkElement fe = grandChild as FrameworkElement;
          if (fe != null)
          {
            // fe is the outermost panel in the ItemTemplate
            fe.BringIntoView();
            // prevent bubbling of event - essential with recursion
            e.Handled = true;
            _reintrancy = false;
            return;
          }
        }

        // default behavior
        element.BringIntoView();
        e.Handled = true;
        _reintrancy = false;
      }
      else
      {
        _reintrancy = false;
      }
    }

    private void UserControl_KeyDown(object sender, KeyEventArgs e)
    {
      // Handle case when space bar is pressed.  In this case, we want to toggle the checkboxes
      if (e.Key == Key.Space)
      {
        // Get the selected items from the treeview
        var siblingNodeSelectionItems = (TreeView.SelectedItem as TreeViewItemViewModel);
        if (siblingNodeSelectionItems == null || siblingNodeSelectionItems.Parent == null ||
            siblingNodeSelectionItems.Parent.Root == null || ((IMultiSelectTreeViewModel)siblingNodeSelectionItems.Parent.Root).ItemSelection == null)
          return;

        var selectedItems = ((IMultiSelectTreeViewModel)siblingNodeSelectionItems.Parent.Root).ItemSelection.SelectedItems;
        bool changeAllToTrue = false;
        // With several items selected, mixed check states all become checked; otherwise each
        // item's state is flipped. Example: one checked and one unchecked both end up checked,
        // while two checked items both end up unchecked.
        if (selectedItems.Count > 1)
        {
          bool firstChecked = (selectedItems[0] as ReviewerRulesTreeViewItemViewModel).IsChecked;
          for (int i = 1; i < selectedItems.Count; i++)
          {
            bool nextChecked = (selectedItems[i] as ReviewerRulesTreeViewItemViewModel).IsChecked;
            if (firstChecked != nextChecked)
            {
              changeAllToTrue = true;
              break;
            }
            firstChecked = nextChecked;
          }
        }
        else
        {
          changeAllToTrue = false;
        }

        // Iterate through the selected items and update their checkboxes.
        foreach (TreeViewItemViewModel node in selectedItems)
        {
          ReviewerRulesTreeViewItemViewModel item = node as ReviewerRulesTreeViewItemViewModel;
          if (item != null)
          {
            if (changeAllToTrue)
              item.IsChecked = true;
            else
              item.IsChecked = !item.IsChecked;
          }
        }
      }
    }

    #endregion
    
  }
}
