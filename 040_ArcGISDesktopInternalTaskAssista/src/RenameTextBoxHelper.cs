using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The in-place rename of a tree item (a group, task, palette or step): F2 puts the selected item's name in
  /// edit mode, Escape ends it unchanged, Enter or leaving the text box renames the item as an undoable operation.
  /// One item at a time is being renamed; the pane's Rename command puts an item in edit mode too.
  /// </summary>
  internal static class RenameTextBoxHelper
  {
    private static TaskAssistantTreeViewItemViewModel _editableItem;

    internal static bool HasEditableItem()
    {
      return _editableItem != null && _editableItem.InEditMode;
    }

    /// <summary>Ends the rename in progress (if any) without renaming.</summary>
    internal static void ClearEditableItem()
    {
      if (_editableItem == null)
        return;
      var item = _editableItem;
      _editableItem = null;
      item.InEditMode = false;
    }

    internal static void OnKeyDown(TaskAssistantTreeViewItemViewModel item, TreeView treeView, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.F2:
          if (item == null)
            return;
          ClearEditableItem();
          _editableItem = item;
          item.InEditMode = true;
          e.Handled = true;
          break;
        case Key.Escape:
          if (item == null || !item.InEditMode)
            return;
          ClearEditableItem();
          item.InEditMode = false;
          treeView?.Focus();
          e.Handled = true;
          break;
        case Key.Enter:
          if (item == null || !item.InEditMode)
            return;
          // Moving the focus back to the tree makes the text box lose it, which renames the item.
          treeView?.Focus();
          e.Handled = true;
          break;
      }
    }

    /// <summary>Renames the item being edited to the text box's text (trimmed); an empty or unchanged name renames nothing.</summary>
    internal static async Task EditableText_LostFocus(object sender, RoutedEventArgs e)
    {
      var textBox = sender as TextBox;
      var item = textBox?.DataContext as TaskAssistantTreeViewItemViewModel;
      if (item == null || !item.InEditMode)
        return;
      string newText = textBox.Text?.Trim();
      ClearEditableItem();
      item.InEditMode = false;
      if (string.IsNullOrEmpty(newText) || newText == item.Name)
        return;
      var vm = TaskAssistantModule.Current.GetTaskAssistantViewModel();
      await vm.OperationManager.DoAsync(new RenameItemOperation(item, newText, vm.TaskAssistantModel.CurrentTaskFile, vm.ProjectItems, vm.Tasks));
    }
  }
}
