using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Controls;
using System.Windows.Controls.Primitives;
using API = ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Reflection;
using ArcGIS.Desktop.Internal.Indoors;
using TreeView = System.Windows.Controls.TreeView;

namespace ArcGIS.Desktop.Indoors
{
  public partial class CategoriesGroupView : ResourceDictionary
  {
    string _originalText;

    #region Treeview delete

    private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      //Context Trigger does not know the current SelectedItem, so this has been handled here.
      //Currently this is only used for Delete and Rename functionality.

      TreeView tv = sender as TreeView;
      // Forcing layout after a selection change makes the selected item's container exist before a
      // Delete or Rename handler looks it up.
      if (tv.Items.Count > 0)
        tv.UpdateLayout();
    }

    /// <summary>
    /// Handles KeyDown events for the Control TreeView
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void ConfigureCategoryTreeView_KeyDown(object sender, KeyEventArgs e)
    {
      TreeView tree = sender as TreeView;
      TreeViewItemViewModel treeViewItem = tree.SelectedItem as TreeViewItemViewModel;
      if (treeViewItem == null)
        return;

      // F2 event
      if (e.Key == Key.F2)
      {
        //Skip renaming the Categories root node
        if ((treeViewItem as CategoryGroupViewModel) is CategoryGroupViewModel && (treeViewItem as CategoryGroupViewModel).Header == ConfigureCategoriesRes.Categories)
          return;

        MakeEditable(treeViewItem, tree);
        e.Handled = true;
      }
      else if (e.Key == Key.Return)
      {
        // If currently editing, leave edit mode
        var eText = GetTextBox(tree);
        if (!treeViewItem.InEditMode)
          return;
        // Enter is not marked handled here, so the key keeps routing after edit mode ends.
        treeViewItem.InEditMode = false;
      }
      else if (e.Key == Key.Escape && treeViewItem.InEditMode)
      {
        //Revert editable text
        var eText = GetTextBox(tree);

        // _originalText is only set when MakeEditable found the text box, so it may hold text from
        // an earlier edit, or be null if no edit has captured one yet.
        if (eText is not null)
          eText.Text = _originalText;
        treeViewItem.InEditMode = false;
        e.Handled = true;
      }
      else if (e.Key == Key.Delete && !treeViewItem.InEditMode)
      {
        //Delete
        var vm = tree.DataContext as CategoriesGroupTreeViewModel;
        if (vm != null && vm.ItemSelection.SelectedItems.Count > 0)
          await vm.RemoveCategories();
      }
    }


    /// <summary>
    /// Puts the selected Layer in Edit mode
    /// </summary>
    private void MakeEditable(TreeViewItemViewModel treeViewItem, TreeView treeView)
    {
      // Nothing to edit
      if (treeViewItem == null)
        return;

      // Already Editing.
      if (treeViewItem.InEditMode)
        return;

      treeViewItem.InEditMode = true;

      // Set Focus to edit text box
      var textBox = GetTextBox(treeView);

      if (textBox is not null)
      {
        textBox.Focus();
        textBox.SelectAll();
        // The text is captured here so that Escape in the tree's KeyDown can restore it.
        _originalText = textBox.Text;
      }
    }

    /// <summary>
    /// Shows an error dialog for a failed validation.
    /// </summary>
    public static void ShowValidationError(string title, string message)
    {
      // CenterOwner has an effect only when the dialog has an owner; none is set here.
      var error = new ErrorMessageDialog(title, message, Internal.Framework.Controls.MessageType.Error)
      {
        WindowStartupLocation = WindowStartupLocation.CenterOwner
      };
      error.ShowDialog();
    }

    /// <summary>
    /// Gets the text box from the selected Tree
    /// </summary>
    /// <param name="treeView"></param>
    /// <returns></returns>
    private TextBox GetTextBox(TreeView treeView)
    {
      // Returns null if there is no selected container
      var g = typeof(TreeView).GetProperty("SelectedContainer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(treeView, null) as TreeViewItem;
      if (g != null)
        return FindVisualChild<TextBox>(g);

      return null;
    }

    //Finds the TextBox of the TreeViewItem
    private static childItem FindVisualChild<childItem>(DependencyObject obj)
        where childItem : DependencyObject
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
      {
        var child = VisualTreeHelper.GetChild(obj, i);
        if (child != null && child is childItem)
          return (childItem)child;

        childItem childOfChild = FindVisualChild<childItem>(child);
        if (childOfChild != null)
          return childOfChild;
      }
      return null;
    }

    /// <summary>
    /// Handles any TreeView Double Click events to call the Rename function
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigureCategoryTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      var tree = sender as TreeView;
      var treeViewItem = tree.SelectedItem as TreeViewItemViewModel;
      //Skip renaming the Categories root node
      if ((treeViewItem as CategoryGroupViewModel) is CategoryGroupViewModel && (treeViewItem as CategoryGroupViewModel).Header == ConfigureCategoriesRes.Categories)
        return;

      MakeEditable(treeViewItem, tree);
      e.Handled = true;
    }

    /// <summary>
    /// Deselects all of the layers to avoid the single tree view plugin from executing when a layer is not selected.
    /// Use the high priority PreviewKeyDown to manage the key press and avoid KeyDown since KeyDown may be fired off
    /// from a nested treeview
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigureCategoryTreeView_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      var tree = sender as TreeView;
      if (!(tree.SelectedItem is TreeViewItemViewModel))
        return;

      // Arrow keys clear the multi-selection before the tree moves its own selection, so a stale
      // set of selected categories is not acted on later.
      if (e.Key == Key.Down || e.Key == Key.Up)
      {
        var vm = tree.DataContext as CategoriesGroupTreeViewModel;
        if (vm == null)
          return;

        vm.ItemSelection.ClearSelection();
      }
    }

    /// <summary>
    /// Use RenameTextBox_KeyDown to set the DataContext to not In Edit mode
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RenameTextBox_KeyDown(object sender, KeyEventArgs e)
    {
      var textBox = sender as TextBox;
      var dc = textBox.DataContext as CategoriesTreeViewItemViewModel;
      if (dc is not null && dc.InEditMode)
      {
        if (e.Key == Key.Return)
        {
          // Set InEditMode to false with Enter.
          dc.InEditMode = false;
          e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
          // Revert changes to the Category/CategoryGroup and stop editing
          if ((dc as CategoryViewModel) is CategoryViewModel && (dc as CategoryViewModel) != null)
            textBox.Text = (dc as CategoryViewModel)?.Category.Name;
          else if ((dc as CategoryGroupViewModel) is CategoryGroupViewModel && (dc as CategoryGroupViewModel) != null)
            textBox.Text = (dc as CategoryGroupViewModel)?.Header;

          dc.InEditMode = false;
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Sets the TreeViewItem out of edit model and rename the group/category.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void EditableCategoryText_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
    {
      var textBox = sender as TextBox;
      if (textBox is not null)
      {
        if ((textBox.DataContext as CategoryViewModel) is CategoryViewModel vm)
        {
          // Surrounding whitespace is trimmed before comparing. An empty or unchanged name reverts
          // quietly, with no dialog and no rename.
          var newName = textBox.Text.Trim();
          if ((newName == "") || (newName == vm.Header))
          {
            textBox.Text = vm.Header;
            vm.InEditMode = false;
            e.Handled = true;
            return;
          }

          // Only rename if the new text is unique, otherwise revert it.
          if (!vm.IsNameUnique(newName, vm.Id))
          {
            ShowValidationError(ConfigureCategoriesRes.RenameFailedTitle, ConfigureCategoriesRes.CategoryRenameFailed);
            textBox.Text = vm.Header;
            e.Handled = true;
          }
          else
          {
            // Rename the Category
            await vm.RenameCategoryTask(newName, vm.Id, vm.GroupID);
          }

          vm.InEditMode = false;
        }
      }
    }

    /// <summary>
    /// Sets the TreeViewItem out of edit model and rename the group/category.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void EditableText_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
    {
      var textBox = sender as TextBox;
      if (textBox is not null)
      {
        if ((textBox.DataContext as CategoryGroupViewModel) is CategoryGroupViewModel vm)
        {
          var newName = textBox.Text.Trim();
          if ((newName == "") || (newName == vm.Header))
          {
            textBox.Text = vm.Header;
            vm.InEditMode = false;
            e.Handled = true;
            return;
          }

          // Only rename if the new text is unique, otherwise revert it.
          if (!vm.IsNameUnique(newName, vm.Id))
          {
            ShowValidationError(ConfigureCategoriesRes.RenameFailedTitle, ConfigureCategoriesRes.GroupRenameFailed);
            textBox.Text = vm.Header;
            e.Handled = true;
          }
          else
          {
            // Rename the group
            await vm.RenameGroupTask(newName, vm.Id);
          }
          vm.InEditMode = false;
        }
      }
    }

    /// <summary>
    /// Auto focus the textbox when it is visible
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void EditableCategoryText_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var textBox = sender as TextBox;
      if (textBox is not null)
      {
        // The handler fires on both show and hide, so focus is taken only when the box becomes
        // visible.
        if (textBox.Visibility == Visibility.Visible)
        {
          textBox.Focus();
          textBox.SelectAll();
        }
      }
    }

    /// <summary>
    /// Method for clearing the Treeview Selection Items when clicking on empty space
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigureCategoryTreeView_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (e.ChangedButton != MouseButton.Left)
      {
        return;
      }

      var EventSourceControl = sender as UIElement;
      if (EventSourceControl == null)
      {
        return;
      }
      var hitResult = VisualTreeHelper.HitTest(
                      EventSourceControl, e.GetPosition(EventSourceControl));

      // Only a hit directly on a TreeViewItem keeps the selection; a hit on empty space or a miss
      // (null result) clears it. A click on the text or border inside an item also hits a child
      // visual rather than the TreeViewItem itself, so it clears too.
      if (hitResult?.VisualHit?.GetType() != typeof(TreeViewItem))
      {
        var vm = ((EventSourceControl as TreeView)?.DataContext as CategoriesGroupTreeViewModel);
        vm?.ItemSelection.ClearSelection();
      }
    }

    private async void RepairDisconnectedCategories_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      var button = sender as Button;
      if (button == null)
      {
        return;
      }

      var vm = button.DataContext as CategoryViewModel;
      if (vm == null)
      {
        return;
      }

      // The category's Id and LayerUri are read straight from vm.Category, so Category must be
      // non-null for this button.
      await vm.RepairDisconnectedCategories(vm.Category.Id, vm.Category.LayerUri);
    }

    #endregion Treeview delete
  }
}
