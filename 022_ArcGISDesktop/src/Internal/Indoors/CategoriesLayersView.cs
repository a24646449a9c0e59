/*
 * Code-behind for a resource dictionary that handles selection, keyboard, mouse and editing events
 * for a tree of categories and layers and for a list box of disconnected categories, both bound to
 * a ConfigureCategoriesLayers_TreeViewModel. Renaming runs in steps: F2 or a double-click on a
 * category sets InEditMode, finds the TextBox in the selected container, focuses it and stores its
 * text in _originalText; Enter leaves edit mode, Escape writes _originalText back, and losing
 * keyboard focus validates and commits the trimmed name. Delete hands removal to the tree view
 * model. Selecting in one control resets the selection held for the other, and a style selector
 * picks a category or layer style for each tree item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Indoors;
using TreeView = System.Windows.Controls.TreeView;

namespace ArcGIS.Desktop.Internal.Indoors
{
  #region View - CategoriesLayersView.xaml

  public partial class CategoriesLayersView : ResourceDictionary
  {
    /// <summary>
    /// Text captured when an edit starts, shared by the tree and list box handlers; there is one
    /// field, so starting a second edit overwrites the text Escape would restore for the first.
    /// </summary>
    private string _originalText;

    /// <summary>
    /// Ignores senders whose DataContext is not the tree view model; otherwise either undoes the
    /// selection during a layer reload or refreshes layout and resets the list box index.
    /// </summary>
    private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      var sourceTreeView = sender as TreeView;
      if (!(sourceTreeView?.DataContext is ConfigureCategoriesLayers_TreeViewModel viewModel))
      {
        return;
      }

      // During a reload the new container is deselected through the non-public SelectedContainer
      // property, and the event is marked handled so later handlers do not act on it.
      if (viewModel.IsReloadingLayers)
      {
        // revert the selection
        if (typeof(TreeView).GetProperty("SelectedContainer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                                    .GetValue(sourceTreeView, null) is TreeViewItem selectedContainer)
        {
          selectedContainer.IsSelected = false;
        }

        // block any other command execution
        e.Handled = true;
        return;
      }

      // only update layout if there are items to avoid updating every single treeview when its selection is changed (ex: hidden panes)
      if (sourceTreeView.Items.Count > 0)
      {
        sourceTreeView.UpdateLayout();
      }

      // Any selected tree item, category or layer, resets the disconnected list index to -1, so
      // only one of the two controls shows a selection.
      if (sourceTreeView.SelectedItem is TreeViewItemViewModel selectedItem)
      {
        // reset index in disconnected categories listbox
        viewModel.SelectedIndexDisconnectedCategories = -1;
      }
    }

    /// <summary>
    /// PreviewKeyDown arrives before KeyDown, so arrow keys clear ItemSelection before the tree
    /// moves its own selection; other keys and an empty selection do nothing here.
    /// </summary>
    private void ConfigureCategoryTreeView_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      var treeView = sender as TreeView;
      if (!(treeView.SelectedItem is TreeViewItemViewModel item))
      {
        return;
      }

      if (e.Key == Key.Down || e.Key == Key.Up)
      {
        // clear the selections in other treeview
        if (treeView.DataContext is ConfigureCategoriesLayers_TreeViewModel viewModel)
        {
          viewModel.ItemSelection.ClearSelection();
        }
      }
    }

    /// <summary>
    /// Keys are checked in order F2, Enter, Escape, Delete; F2 applies only to category items, and
    /// Enter is not marked handled while Escape is.
    /// </summary>
    private async void ConfigureCategoryTreeView_KeyDown(object sender, KeyEventArgs e)
    {
      var treeView = sender as TreeView;
      var selectedItem = treeView.SelectedItem as TreeViewItemViewModel;

      if (selectedItem == null)
      {
        return;
      }

      if (e.Key == Key.F2 && selectedItem is ConfigureCategoriesLayers_CategoryItemViewModel)
      {
        MakeEditable(selectedItem, treeView);
        e.Handled = true;
        return;
      }

      // Hit Enter while editing, exit the edit mode
      if (e.Key == Key.Enter)
      {
        var textBox = GetTextBox(treeView);
        if (!selectedItem.InEditMode)
        {
          return;
        }
        selectedItem.InEditMode = false;

        return;
      }
      // Press ESC while editing, exit the edit mode and restore the old name
      if (e.Key == Key.Escape && selectedItem.InEditMode)
      {
        var textBox = GetTextBox(treeView);
        if (textBox != null)
        {
          textBox.Text = _originalText;
        }
        selectedItem.InEditMode = false;
        e.Handled = true;
        return;
      }

      // Press Delete to remove the selected item
      if (e.Key == Key.Delete && !selectedItem.InEditMode)
      {
        // Removal needs entries in ItemSelection, so a selected item that is not in ItemSelection
        // is not removed; the async void handler awaits RemoveCategories before returning.
        if (treeView.DataContext is ConfigureCategoriesLayers_TreeViewModel viewModel && viewModel.ItemSelection.SelectedItems.Count > 0)
        {
          await viewModel.RemoveCategories();
        }
        return;
      }
    }

    /// <summary>
    /// Only the left button counts; a click that does not land on a TreeViewItem clears
    /// ItemSelection.
    /// </summary>
    private void ConfigureCategoryTreeView_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (e.ChangedButton != MouseButton.Left)
      {
        return;
      }

      var treeView = sender as UIElement;
      if (treeView == null)
      {
        return;
      }
      var clickedObject = e.GetPosition(treeView);
      var hitTestResult = VisualTreeHelper.HitTest(treeView, clickedObject);
      // The test compares the exact type of the innermost visual hit, and a null hit result falls
      // through to clearing the selection.
      if (hitTestResult?.VisualHit?.GetType() == typeof(TreeViewItem))
      {
        return;
      }
      
      // we should register the case where we didn't click in a category or layer (in the empty part of the treeview)
      if ((((sender as TreeView)?.DataContext) as ConfigureCategoriesLayers_TreeViewModel) is ConfigureCategoriesLayers_TreeViewModel treeViewModel)
      {
        treeViewModel.ItemSelection.ClearSelection();
      }
    }

    /// <summary>
    /// Double-click enters edit mode for category items only; layer items are left to other
    /// handlers.
    /// </summary>
    private void ConfigureCategoryTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      var treeView = sender as TreeView;
      if (!(treeView.SelectedItem is TreeViewItemViewModel treeViewItemViewModel))
        return;

      if (treeViewItemViewModel is ConfigureCategoriesLayers_CategoryItemViewModel)
      {
        MakeEditable(treeViewItemViewModel, treeView);
        e.Handled = true;
        return;
      }
    }

    /// <summary>
    /// Returns early when already editing so _originalText is not replaced mid-edit; InEditMode is
    /// set first, and if no TextBox is found the item stays in edit mode while _originalText keeps
    /// its previous value.
    /// </summary>
    private void MakeEditable(TreeViewItemViewModel treeViewItem, TreeView treeView)
    {
      if (treeViewItem == null || treeViewItem.InEditMode)
      {
        return;
      }
      treeViewItem.InEditMode = true;

      var textBox = GetTextBox(treeView);
      if (textBox == null) return;
      textBox.Focus();
      textBox.SelectAll();

      // Captured after focusing, this is the text Escape restores.
      _originalText = textBox.Text;
    }

    /// <summary>
    /// Reads the non-public SelectedContainer property of the tree by reflection and returns the
    /// first TextBox found depth-first inside it, or null when no container is selected.
    /// </summary>
    private TextBox GetTextBox(TreeView treeView)
    {
      if (typeof(TreeView).GetProperty("SelectedContainer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(treeView, null) is TreeViewItem selectedContainer)
        return FindVisualChild<TextBox>(selectedContainer);
      return null;
    }

    /// <summary>
    /// Rebuilds SelectedDisconnectedCategories from the list box's SelectedItems on every change
    /// rather than applying the added and removed items from the event.
    /// </summary>
    private void DisconnectedCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var dataGrid = sender as ListBox;
      if (dataGrid != null)
      {
        var selectedItems = dataGrid.SelectedItems;

        if (!(dataGrid.DataContext is ConfigureCategoriesLayers_TreeViewModel viewModel))
          return;

        // Cleared before the null check, so a null SelectedItems leaves the collection empty.
        viewModel.SelectedDisconnectedCategories.Clear();
        if (selectedItems == null)
          return;

        foreach (var item in selectedItems)
        {
          viewModel.SelectedDisconnectedCategories.Add(item as ConfigureCategoriesLayers_CategoryItemViewModel);
        }

        // clear the selection in treeview if some categories are selected here
        if (dataGrid.DataContext is ConfigureCategoriesLayers_TreeViewModel vm)
        {
          // The tree selection is cleared only when both this list and ItemSelection have entries.
          if (viewModel.SelectedDisconnectedCategories.Count > 0 && vm.ItemSelection.SelectedItems.Count > 0)
            vm.ItemSelection.ClearSelection();
        }
      }
    }

    /// <summary>
    /// Same key handling as the tree, but the item comes from Items[SelectedIndex]; nothing happens
    /// when no row is selected, and Delete needs SelectedDisconnectedCategories to be non-empty.
    /// </summary>
    private async void DisconnectedCategories_KeyDown(object sender, KeyEventArgs e)
    {
      var listBox = sender as ListBox;
      if (listBox.SelectedIndex == -1) return;

      var selectedItem = listBox.Items[listBox.SelectedIndex] as ConfigureCategoriesLayers_CategoryItemViewModel;
      if (selectedItem == null)
        return;

      // F2 makes it editable if it isn't already
      if (e.Key == Key.F2)
      {
        MakeEditable(selectedItem, listBox);
        e.Handled = true;
        return;
      }

      // Hit Enter while editing, exit the edit mode
      if (e.Key == Key.Enter)
      {
        if (!selectedItem.InEditMode)
          return;

        selectedItem.InEditMode = false;
      }
      else if (e.Key == Key.Escape && selectedItem.InEditMode) // Press ESC while editing, exit the edit mode and restore the old name
      {
        var textBox = GetTextBox(listBox);
        if (textBox != null)
          textBox.Text = _originalText;

        selectedItem.InEditMode = false;
        e.Handled = true;
      }
      else if (e.Key == Key.Delete && !selectedItem.InEditMode) // Press Delete to remove the selected item
      {
        if (listBox.DataContext is ConfigureCategoriesLayers_TreeViewModel viewModel && viewModel.SelectedDisconnectedCategories.Count > 0)
          await viewModel.RemoveDisconnectedCategories();
      }
    }

    /// <summary>
    /// Double-click puts the selected row into edit mode when it is a category item.
    /// </summary>
    private void DisconnectedCategories_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      var listBox = sender as ListBox;
      if (listBox == null || listBox.SelectedIndex == -1)
        return;

      var selectedItem = listBox.Items[listBox.SelectedIndex] as ConfigureCategoriesLayers_CategoryItemViewModel;
      if (selectedItem == null)
        return;

      MakeEditable(selectedItem, listBox);
      e.Handled = true;
      return;
    }

    /// <summary>
    /// When the grid collapses, a Grid ancestor found from the grid's parent is laid out again so
    /// its rows take up the freed space.
    /// </summary>
    private void DisconnectedLayers_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (sender is Grid grid && grid.Visibility == Visibility.Collapsed && grid.Parent != null)
      {
        // find the parent grid and update its layout
        var parentGrid = UIHelper.FindAncestor<Grid>(grid.Parent);
        if (parentGrid != null)
          parentGrid.UpdateLayout();
      }
    }
    /// <summary>
    /// List box counterpart of the tree overload, with the same early return and capture order.
    /// </summary>
    private void MakeEditable(ConfigureCategoriesLayers_CategoryItemViewModel categoryItemViewModel, ListBox listBox)
    {
      if (categoryItemViewModel == null || categoryItemViewModel.InEditMode)
        return;

      categoryItemViewModel.InEditMode = true;
      var textBox = GetTextBox(listBox);
      if (textBox == null) return;
      textBox.Focus();
      textBox.SelectAll();

      _originalText = textBox.Text;
    }

    /// <summary>
    /// ContainerFromItem yields null when the selected item has no generated container, and then no
    /// TextBox is returned.
    /// </summary>
    private TextBox GetTextBox(ListBox listBox)
    {
      var item = listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) as ListBoxItem;
      if (item != null)
        return FindVisualChild<TextBox>(item);
      return null;
    }

    /// <summary>
    /// Commits a rename when the editor loses focus: empty or unchanged text restores Header, a
    /// duplicate shows an error and restores Header, and otherwise RenameCategoryTask runs; every
    /// path ends with InEditMode false.
    /// </summary>
    private async void EditableCategoryText_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      var txtBox = sender as TextBox;
      if (txtBox != null)
      {
        var vm = txtBox.DataContext as ConfigureCategoriesLayers_CategoryItemViewModel;
        if (vm != null)
        {
          var trimmedText = txtBox.Text.Trim();
          // Example: "  Lobby " trims to "Lobby", and if Header is "Lobby" nothing is renamed; ==
          // is case-sensitive, so "lobby" counts as a change and goes on to the uniqueness check.
          if (trimmedText == "" || trimmedText == vm.Header)
          {
            // reset the label in textbox
            txtBox.Text = vm.Header;
            vm.InEditMode = false;
            e.Handled = true;
            return;
          }

          // check for duplicates
          if (!vm.IsNameUnique(trimmedText, vm.Id))
          {
            // show a dialog to warn the user of the issue
            ShowValidationError(ConfigureCategoriesRes.RenameFailedTitle, ConfigureCategoriesRes.CategoryRenameFailed);
            // reset the current text
            txtBox.Text = vm.Header;
            e.Handled = true;
          }
          else
          {
            // rename the old category to the new name
            await vm.RenameCategoryTask(trimmedText, vm.Id);
          }
          // restore the UI back to normal
          vm.InEditMode = false;
        }
      }
    }

    /// <summary>
    /// Focuses and selects the editor whenever it becomes visible, including edits not started
    /// through MakeEditable.
    /// </summary>
    private void EditableCategoryText_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var txtBox = sender as TextBox;
      if (txtBox != null && txtBox.Visibility == Visibility.Visible)
      {
        txtBox.Focus();
        txtBox.SelectAll();
      }
    }

    /// <summary>
    /// Shows a modal error dialog centred on its owner; the call blocks until the dialog is closed.
    /// </summary>
    public static void ShowValidationError(string title, string message)
    {
      ErrorMessageDialog dialog = new ErrorMessageDialog(title, message, MessageType.Error)
      {
        WindowStartupLocation = WindowStartupLocation.CenterOwner
      };
      dialog.ShowDialog();
    }

    /// <summary>
    /// Depth-first, pre-order search: each child is tested before its own children are searched,
    /// the first match is returned, and null means none was found.
    /// </summary>
    private static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(obj, i);
        if (child != null && child is childItem)
          return (childItem)child;
        childItem childOfChild = FindVisualChild<childItem>(child);
        if (childOfChild != null)
          return childOfChild;
      }
      return null;
    }

    /// <summary>
    /// The repair button passes its bound category's Id and LayerUri to the item view model and
    /// awaits the result.
    /// </summary>
    private async void RepairDisconnectedCategories_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      var btn = sender as Button;
      if (btn != null)
      {
        var categoryItem = btn.DataContext as ConfigureCategoriesLayers_CategoryItemViewModel;
        if (categoryItem != null)
          await categoryItem.RepairDisconnectedCategories(categoryItem.Category.Id, categoryItem.Category.LayerUri);
      }
    }
  }

  /// <summary>
  /// Chooses the tree item container style: category items get TreeViewCategoryItemStyle, and every
  /// other item gets TreeViewLayerItemStyle.
  /// </summary>
  internal class CategoriesLayersView_ItemsContainerStyleSelector : StyleSelector
  {
    public override Style SelectStyle(object item, DependencyObject container)
    {
      string styleTag = "TreeViewLayerItemStyle";
      if (item is ConfigureCategoriesLayers_CategoryItemViewModel)
        styleTag = "TreeViewCategoryItemStyle";

      var frameworkElement = container as FrameworkElement;
      if (frameworkElement == null) return null;

      // FindResource searches up from the container and throws if the key is not found; a resource
      // that is not a Style yields null, as does a container that is not a FrameworkElement.
      return frameworkElement.FindResource(styleTag) as Style;
    }
  }
  #endregion 
}
