/*
 * Event handlers for the category tree view. F2 and double-click put the selected item into edit
 * mode and remember its text. Enter and Escape leave edit mode, and Escape restores the text.
 * Delete removes the selection through the tree's view model, and losing focus on a rename box
 * checks the new name and commits it. The selected item's TextBox is found by reading TreeView's
 * non-public SelectedContainer property through reflection and then walking its visual children.
 * MakeEditable writes _originalText and the Escape branch of KeyDown reads it back. Up/Down keys
 * and left clicks away from an item clear the selection.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Indoors;
using TreeView = System.Windows.Controls.TreeView;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Interaction logic for GroupView.xaml
  /// </summary>
  public partial class CategoriesGroupView : ResourceDictionary
  {
    /// <summary>
    /// Captured by MakeEditable and restored by Escape; it keeps its last value between edits.
    /// </summary>
    private string _originalText;      

    private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      TreeView tree = sender as TreeView;
      if (tree.Items.Count > 0)
      {
        tree.UpdateLayout();
      }
    }
      
    private async void ConfigureCategoryTreeView_KeyDown(object sender, KeyEventArgs e)
    {
      TreeView tree = sender as TreeView;
      TreeViewItemViewModel item = tree.SelectedItem as TreeViewItemViewModel;
      if (item == null)
      {
        return;
      }
      if (e.Key == Key.F2)
      {
        // Prevent keyboard action for the Category root item
        if (item is CategoryGroupViewModel && (item as CategoryGroupViewModel).Header == ConfigureCategoriesRes.Categories)
          return;
        // The root group is recognised by its Header matching the Categories resource string and
        // cannot be renamed from the keyboard.
        MakeEditable(item, tree);
        e.Handled = true;
      }
      else if (e.Key == Key.Enter)
      {
        GetTextBox(tree);
        if (item.InEditMode)
          item.InEditMode = false;
      }
      else if (e.Key == Key.Escape && item.InEditMode)
      {
        // Put the text back to its original state if escape is pressed.
        TextBox box = GetTextBox(tree);
        // With no TextBox found, the text is not restored, but edit mode still ends.
        if (box != null)
          box.Text = _originalText;
        item.InEditMode = false;
        e.Handled = true;
        return;
      }
      // Delete group or category
      else if (e.Key == Key.Delete && !item.InEditMode)
      {
        var model = (tree.DataContext as CategoriesGroupTreeViewModel);
        // If the DataContext is not the tree view model, the null-conditional comparison is false
        // and nothing is removed.
        if (model?.ItemSelection.SelectedItems.Count > 0)
          await model.RemoveCategories();
      }
    }

    private void MakeEditable(TreeViewItemViewModel treeViewItem, TreeView treeView)
    {
      if (treeViewItem == null)
        return;
      // Returning here keeps _originalText from being overwritten with partly edited text.
      if (treeViewItem.InEditMode)
        return;

      treeViewItem.InEditMode = true;
      TextBox textBox = GetTextBox(treeView);
      if (textBox != null)
      {
        textBox.Focus();
        textBox.SelectAll();
        // Capture the original text.
        _originalText = textBox.Text;
      }
    }

    public static void ShowValidationError(string title, string message)
    {
      ErrorMessageDialog errorDialog = new ErrorMessageDialog(title, message, MessageType.Error) { WindowStartupLocation = WindowStartupLocation.CenterOwner };
      errorDialog.ShowDialog();
    }

    // Gets the text box inside the selected tree view item.
    private TextBox GetTextBox(TreeView treeView)
    {
      // Relies on TreeView having the non-public SelectedContainer property; a null container
      // gives a null TextBox.
      TreeViewItem treeViewItem = typeof(TreeView).GetProperty("SelectedContainer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(treeView, null) as TreeViewItem;
      if (treeViewItem != null)
      {
        return FindVisualChild<TextBox>(treeViewItem);
      }
      return null;
    }

    // Finds the text box by searching all the tree view item's visual children.
    private static childItem FindVisualChild<childItem>(DependencyObject obj)
      where childItem : DependencyObject
    {
      // Depth-first search in child order; a matching child is returned before any of its
      // descendants are searched.
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(obj, i);
        if (child != null && child is childItem)
          return (childItem)child;
        else
        {
          childItem childOfChild = FindVisualChild<childItem>(child);
          if (childOfChild != null)
            return childOfChild;
        }
      }
      return null;
    }

    private void ConfigureCategoryTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      TreeView tree = sender as TreeView;
      TreeViewItemViewModel item = tree.SelectedItem as TreeViewItemViewModel;

      // Prevent double click action for the Category root item
      if (item is CategoryGroupViewModel && (item as CategoryGroupViewModel).Header == ConfigureCategoriesRes.Categories)
          return;
      // MakeEditable ignores a null item, so a double-click with nothing selected does nothing.
      MakeEditable(item, tree);
      e.Handled = true;
    }

    private void ConfigureCategoryTreeView_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      TreeView tree = sender as TreeView;
      var selectedItem = tree.SelectedItem as TreeViewItemViewModel;
      if (selectedItem is null)
        return;

      if (e.Key == Key.Up || e.Key == Key.Down)
      {
        CategoriesGroupTreeViewModel ViewModel = (tree.DataContext as CategoriesGroupTreeViewModel);
        if (ViewModel == null)
          return;
        // PreviewKeyDown runs before the tree handles the arrow key, so the selection is cleared
        // before focus moves.
        ViewModel.ItemSelection.ClearSelection();
      }
    }

  /// <summary>
  /// Handles KeyDown event of TextBox that allows user to rename specific categories and groups 
  /// using the Enter/Escape keyboard shortcuts while in Edit Mode
  /// </summary>
  private void RenameTextBox_KeyDown(object sender, KeyEventArgs e)
    {
      TextBox textBox = sender as TextBox;
      CategoriesTreeViewItemViewModel viewModel = textBox.DataContext as CategoriesTreeViewItemViewModel;
      if (viewModel is not null && viewModel.InEditMode)
      {
        if (e.Key == Key.Enter)
        {
          viewModel.InEditMode = false;
          e.Handled = true;
          return;
        }
        else if (e.Key == Key.Escape)
        {
          // Escape restores from the model (Category.Name or Header), not from _originalText.
          if (viewModel is CategoryViewModel categoryViewModel)
          {
            textBox.Text = categoryViewModel.Category.Name;
          }
          else if (viewModel is CategoryGroupViewModel groupViewModel)
          {
            textBox.Text = groupViewModel.Header;
          }
          viewModel.InEditMode = false;
          e.Handled = true;
        }
      }
    }

    private async void EditableCategoryText_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      TextBox textBox = sender as TextBox;
      if (textBox == null)
          return;

      if (textBox.DataContext is not CategoryViewModel vm)
          return;
      
      string newText = textBox.Text.Trim();

      // Empty or unchanged names revert to Header and leave edit mode without calling the model.
      if (newText == "" || newText == vm.Header)
      {
        textBox.Text = vm.Header;
        vm.InEditMode = false;
        e.Handled = true;
        return;
      }
      
      // Uniqueness is checked with the item's own Id passed in, so the item itself is excluded.
      bool uniqueName = vm.IsNameUnique(newText, vm.Id);

      if (!uniqueName)
      {
        // A duplicate name shows a dialog and reverts the text; edit mode still ends below.
        ShowValidationError(ConfigureCategoriesRes.RenameFailedTitle, ConfigureCategoriesRes.CategoryRenameFailed);
        textBox.Text = vm.Header;
        e.Handled = true;
      }
      else
      {
        // Awaited, so edit mode is cleared only after the rename finishes.
        await vm.RenameCategoryTask(newText, vm.Id, vm.GroupID);
      }

      vm.InEditMode = false;
    }

    private async void EditableText_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      TextBox textBox = sender as TextBox;
      if (textBox == null)
        return;

      // Only group rename boxes are handled here; category boxes go to
      // EditableCategoryText_LostKeyboardFocus.
      if (textBox.DataContext is not CategoryGroupViewModel vm)
        return;

      string newText = textBox.Text.Trim();

      if (newText == "" || newText == vm.Header)
      {
        textBox.Text = vm.Header;
        vm.InEditMode = false;
        e.Handled = true;
        return;
      }

      // For name validation at the group level
      bool uniqueName = vm.IsNameUnique(newText, vm.Id);

      if (!uniqueName)
      {
        ShowValidationError(ConfigureCategoriesRes.RenameFailedTitle, ConfigureCategoriesRes.GroupRenameFailed);
        textBox.Text = vm.Header;
        e.Handled = true;
      }
      else
      {
        await vm.RenameGroupTask(newText, vm.Id);
      }

      vm.InEditMode = false;
    }

    private void EditableCategoryText_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      TextBox textBox = sender as TextBox;

      // Reads the box's Visibility rather than e.NewValue, then focuses and selects all of its
      // text.
      if (textBox != null && textBox.Visibility == Visibility.Visible)
      {
        textBox.Focus();
        textBox.SelectAll();
      }
    }

    private void ConfigureCategoryTreeView_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (e.ChangedButton != MouseButton.Left)
        return;

      var treeView = sender as UIElement;
      if (treeView is null)
        return;

      Point pt = e.GetPosition(treeView);

      var result = VisualTreeHelper.HitTest(treeView, pt);

      // Only a hit whose exact type is TreeViewItem keeps the selection; any other visual, a
      // derived type, or no hit at all clears it.
      if (result?.VisualHit?.GetType() != typeof(TreeViewItem))
      {
        (((sender as TreeView)?.DataContext) as CategoriesGroupTreeViewModel)?.ItemSelection.ClearSelection();
      }
    }

    private async void RepairDisconnectedCategories_Click(object sender, RoutedEventArgs e)
    {
      var button = sender as Button;
      if (button is null)
        return;
      if (button.DataContext is not CategoryViewModel cvm)
        return;
      // Passes the category's Id and LayerUri from the button's CategoryViewModel.
      await cvm.RepairDisconnectedCategories(cvm.Category.Id, cvm.Category.LayerUri);
    }
  }
}
