/*
 * Removes a step or palette from its parent task or palette and keeps three parallel lists in
 * step: the parent's Items, the parent tree item's Children and the parent view model's Children.
 * DoAsync records the position and the removed objects, marks the file and project dirty, and
 * picks a neighbouring item to select. UndoAsync reinserts the same objects at the recorded
 * position. ExecuteDo clears _isInUndoRedo and ExecuteUndo and RedoAsync set it. The flag decides
 * whether selection goes through FixUI or through the task view model's refresh methods.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal class DeleteStepOperation : BaseOperation
  {
    private TaskAssistantBaseItem _baseItem;
    private TaskAssistantTreeViewItem _treeViewItem;
    private TaskAssistantTreeViewItemViewModel _treeViewItemVM;
    private TaskAssistantFile _file;
    private TaskAssistantTaskViewModel _vm;
    private TaskAssistantTreeViewItemViewModel _parentItemVM;
    private TaskAssistantTreeViewItemViewModel _parentTaskVM;
    /// <summary>
    /// The position in the parent view model's Children captured by DoAsync; it stays -1 until then
    /// or when the item is not found, and UndoAsync appends when it is out of range.
    /// </summary>
    private int _stepIndex;
    private bool _fixUISelection;
    private bool _isInUndoRedo;
    private bool _isPalette;
    /// <summary>
    /// Requires itemVM.Model to be a TaskAssistantTreeViewItem; the current task is captured here,
    /// so palette indexing and FixUI later use the task that was current at construction.
    /// </summary>
    internal DeleteStepOperation(TaskAssistantTreeViewItemViewModel itemVM, TaskAssistantTreeViewItemViewModel parentItemVM, TaskAssistantFile file, TaskAssistantTaskViewModel vm, bool fixUISelection = true)
    {
      _treeViewItemVM = itemVM;
      _treeViewItem = _treeViewItemVM.Model as TaskAssistantTreeViewItem;
      _baseItem = _treeViewItem.Item as TaskAssistantBaseItem;
      _file = file;
      _vm = vm;
      _parentItemVM = parentItemVM;
      _parentTaskVM = _vm.CurrentTask;
      _stepIndex = -1;
      _fixUISelection = fixUISelection;
      _isPalette = _treeViewItem.Item is TaskAssistantPalette;
    }

    public override string Name
    {
      get
      {
        if (_isPalette)
          return string.Format(LocalResources.OperationsRes.DeletePalette, _treeViewItemVM.Name);
        return string.Format(LocalResources.OperationsRes.DeleteStep, _treeViewItemVM.Name);
      }
    }

    public override string Category
    {
      get
      {
        return LocalResources.OperationsRes.CategoryTaskDesigning;
      }
    }

    internal Task ExecuteDo()
    {
      _isInUndoRedo = false;
      return this.DoAsync();
    }
    internal Task ExecuteUndo()
    {
      _isInUndoRedo = true;
      return this.UndoAsync();
    }
    protected override async Task DoAsync()
    {
      if (_parentItemVM == null)
        return;
      var parentTreeViewItem = _parentItemVM.Model as TaskAssistantTreeViewItem;
      var pTask = parentTreeViewItem?.Item as TaskAssistantTask;
      var pPalette = parentTreeViewItem?.Item as TaskAssistantPalette;
      if (pTask == null && pPalette == null)
        return;

      // The index comes from the view model children but is also used on the model Items, so both
      // lists must be in the same order.
      _stepIndex = _parentItemVM.Children.IndexOf(_treeViewItemVM);
      if (_stepIndex == -1)
        return;
      int itemIndex = _stepIndex;
      if (pTask != null)
      {
        if (_stepIndex >= pTask.Items.Count)
          return;
        pTask.Items.RemoveAt(_stepIndex);
        // If the removed item was last, select the new last item: with 3 items, deleting index 2
        // leaves Count 2, so itemIndex drops to 1. Deleting index 0 keeps itemIndex 0, which is
        // now the old second item.
        if (itemIndex == pTask.Items.Count)
        {
          itemIndex--;
        }
      }
      else if (pPalette != null)
      {
        if (_stepIndex >= pPalette.Items.Count)
          return;
        pPalette.Items.RemoveAt(_stepIndex);
        if (itemIndex == pPalette.Items.Count)
        {
          itemIndex--;
        }
      }
      parentTreeViewItem.Children.Remove(_treeViewItem);
      _parentItemVM.Children.Remove(_treeViewItemVM);
      if (_parentItemVM.Children.Count == 0)
      {
        _parentItemVM.IsExpanded = false;
      }
      // Removing the only child makes itemIndex -1; it is clamped to 0, but newitem stays null
      // because Items is empty.
      if (itemIndex < 0)
        itemIndex = 0;
      _file.IsDirty = true;
      ArcGIS.Desktop.Core.Project.Current.SetDirty(true);
      TaskAssistantBaseItem newitem = null;
      if (pTask != null)
      {
        if (pTask.Items.Count > 0)
        {
          newitem = pTask.Items[itemIndex];
        }
      }
      else if (pPalette != null)
      {
        if (pPalette.Items.Count > 0)
        {
          newitem = pPalette.Items[itemIndex];
        }
      }
      if (_isInUndoRedo)
      {
        await FixUI(parentTreeViewItem.Item, newitem);
      }
      else if (_vm != null)
      {
        if (pTask != null)
        {
          await _vm.RefreshAndMoveToStep(itemIndex);
        }
        else
        {
          // For a palette, the view model needs the palette's position among the current task's
          // children as well as the step index.
          int parentIndex = _parentTaskVM.Children.IndexOf(_parentItemVM);
          await _vm.RefreshAndMoveToPaletteStep(parentIndex, itemIndex, true);
        }
      }
    }

    protected override Task RedoAsync()
    {
      _isInUndoRedo = true;
      return DoAsync();
    }

    protected override async Task UndoAsync()
    {
      if (_parentItemVM == null)
        return;
      var parentTreeViewItem = _parentItemVM.Model as TaskAssistantTreeViewItem;
      var pTask = parentTreeViewItem?.Item as TaskAssistantTask;
      var pPalette = parentTreeViewItem?.Item as TaskAssistantPalette;
      if (pTask == null && pPalette == null)
        return;
      // For example, deleting the last of 3 (index 2) leaves 2 children, so 2 < 2 fails and the
      // item is appended, which puts it back at index 2 anyway.
      if (_stepIndex >= 0 && _stepIndex < _parentItemVM.Children.Count)
      {
        if (pTask != null)
        {
          pTask.Items.Insert(_stepIndex, _baseItem);
        }
        else
        {
          // Palette items hold steps, so the stored base item is cast before insertion.
          pPalette.Items.Insert(_stepIndex, _baseItem as TaskAssistantStep);
        }
        parentTreeViewItem.Children.Insert(_stepIndex, _treeViewItem);
        _parentItemVM.Children.Insert(_stepIndex, _treeViewItemVM);
        _parentItemVM.IsExpanded = true;
      }
      else
      {
        if (pTask != null)
        {
          pTask.Items.Add(_baseItem);
        }
        else
        {
          pPalette.Items.Add(_baseItem as TaskAssistantStep);
        }
        parentTreeViewItem.Children.Add(_treeViewItem);
        _parentItemVM.Children.Add(_treeViewItemVM);
        _parentItemVM.IsExpanded = true;
      }
      await FixUI(parentTreeViewItem.Item, _baseItem);
    }

    /// <summary>
    /// Selection can be suppressed through the constructor flag; otherwise the owning task is read
    /// from the captured task view model's model item.
    /// </summary>
    private async Task FixUI(TaskAssistantXMLObject parent, TaskAssistantBaseItem baseItem)
    {
      if (!_fixUISelection)
        return;

      var task = (_parentTaskVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantTask;
      await FixUI(task, parent, baseItem, ArcGIS.Desktop.TaskAssistant.TaskAssistantModule.DesignerPanelTypes.General);
    }
  }
}
