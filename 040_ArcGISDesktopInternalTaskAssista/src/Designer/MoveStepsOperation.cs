/*
 * Moves one or more steps that share one parent to a position under a task or palette, as an
 * undoable designer operation. The constructor rejects items with differing parents and records
 * their indices. For each item, DoAsync either transfers it to another parent or reorders it
 * within the same parent. Every change is applied to three aligned lists: the parent view model's
 * children, its tree item's children, and the task's or palette's item list. DoAsync records final
 * indices for UndoAsync, marks the file and project dirty, and refreshes the view. It calls FixUI
 * during a redo and uses the task view model's step navigation on a first run.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal class MoveStepsOperation : BaseOperation
  {
    private TaskAssistantTreeViewItemViewModel[] _items;
    private TaskAssistantFile _file;
    /// <summary>
    /// Task view model used to find the current task and to navigate to the moved step after a
    /// first run.
    /// </summary>
    private TaskAssistantTaskViewModel _vm;
    /// <summary>
    /// Current task view model captured at construction; FixUI and the palette index lookup rely on
    /// it.
    /// </summary>
    private TaskAssistantTreeViewItemViewModel _parentTaskVM;
    private int _newIndex;
    private int[] _originalIndices;
    private int[] _finalIndices;
    private string _singleStepName;
    private TaskAssistantTask _parentTask;
    private TaskAssistantTreeViewItemViewModel _newParentItemVM;
    private TaskAssistantTreeViewItemViewModel _origParentItemVM;


    /// <summary>
    /// RedoAsync sets this to true and ExecuteDo sets it to false; DoAsync reads it to choose
    /// between FixUI and view-model navigation.
    /// </summary>
    protected bool _isInUndoRedo;

    internal MoveStepsOperation(TaskAssistantTreeViewItemViewModel[] items, int newIndex, TaskAssistantTreeViewItemViewModel newParent, TaskAssistantFile file,
      TaskAssistantTaskViewModel vm)
    {
      _items = items;
      _file = file;
      _vm = vm;
      _newIndex = newIndex;
      _parentTaskVM = _vm.CurrentTask;
      _newParentItemVM = newParent;

      // The current task is read from its tree item's Item; the as-cast yields null if that item
      // is not a task.
      _parentTask = (_parentTaskVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantTask;
      _originalIndices = new int[items.Length];

      for (int i = 0; i < items.Length; i++)
      {
        TaskAssistantTreeViewItemViewModel parent = items[i].Parent;
        if (i == 0) _origParentItemVM = items[i].Parent;
        // Every item must share the first item's parent, because all indices are recorded against
        // that one children list.
        if (_origParentItemVM != parent)
          throw new ArgumentException("Steps with different parents cannot be moved in unison.");
        int orig = parent.Children.IndexOf(items[i]);

        _originalIndices[i] = orig;
      }
    }

    public override string Name
    {
      get
      {
        if (!string.IsNullOrEmpty(_singleStepName))
          return string.Format(OperationsRes.MoveStep, _singleStepName);
        return string.Format(OperationsRes.MoveSteps, _items.Length);
      }
    }

    public override string Category
    {
      get
      {
        return OperationsRes.CategoryTaskDesigning;
      }
    }
       /// <summary>
       /// Runs DoAsync as a first execution, so the move ends with task view-model navigation
       /// rather than FixUI.
       /// </summary>
       internal Task ExecuteDo()
        {
            _isInUndoRedo = false;
            return DoAsync();
        }

        internal Task ExecuteUndo()
        {
            return UndoAsync();
        }

    protected override async Task DoAsync()
    {
      if (_items.Length == 1) _singleStepName = _items[0].Name;
      else _singleStepName = string.Empty;

      // If the target differs from the original parent, each step is transferred; otherwise it is
      // reordered in place.
      bool different = !(_newParentItemVM == _origParentItemVM);
      TaskAssistantTask origTask = null;
      TaskAssistantPalette origPalette = null;
      // The original parent's model must resolve to a task or a palette; otherwise DoAsync returns
      // and leaves _finalIndices unset.
      if (_origParentItemVM != null)
      {
        origTask = (_origParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantTask;
        origPalette = (_origParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantPalette;

      }

      if (origTask == null && origPalette == null) return;

      TaskAssistantTask newTask = null;
      TaskAssistantPalette newPalette = null;
      if (_newParentItemVM != null)
      {
        newTask = (_newParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantTask;
        newPalette = (_newParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantPalette;
      }

      // The same requirement applies to the target parent.
      if (newTask == null && newPalette == null) return;
      var m_vm_CurrentTaskModelNew = _newParentItemVM.Model as TaskAssistantTreeViewItem;
      var m_vm_CurrentTaskModelOrig = _origParentItemVM.Model as TaskAssistantTreeViewItem;

      for (int i = 0; i < _items.Length; i++)
      {
        var model = _items[i].Model as TaskAssistantTreeViewItem;
        TaskAssistantBaseItem item = model.Item as TaskAssistantBaseItem;

        
        if (different)
        {
          // The item is removed at its original index from all three lists, keeping them aligned.
          _origParentItemVM.Children.RemoveAt(_originalIndices[i]);
          m_vm_CurrentTaskModelOrig.Children.RemoveAt(_originalIndices[i]);
          if (origTask != null)

          {
            origTask.Items.RemoveAt(_originalIndices[i]);
          }
          else
          {
            origPalette.Items.RemoveAt(_originalIndices[i]);
          }

          // A source parent left with no children is collapsed.
          if (_origParentItemVM.Children.Count == 0)
            _origParentItemVM.IsExpanded = false;


          TaskAssistantTreeViewItem projItem = _items[i].Model as TaskAssistantTreeViewItem;
          // Item i is inserted at _newIndex + i in each of the target's three lists, and the
          // target is then expanded.
          _newParentItemVM.InsertChild(_newIndex + i, _items[i]);
          m_vm_CurrentTaskModelNew.InsertChild(_newIndex + i, projItem);

          if (newTask != null)
          {
            newTask.Items.Insert(_newIndex + i, item);
          }
          else
          {
            // The palette list receives the item cast to TaskAssistantStep.
            newPalette.Items.Insert(_newIndex + i, item as TaskAssistantStep); 
          }
          _newParentItemVM.IsExpanded = true;

        }
        else
        {
          // Within one parent, each list moves the item from its original to its target index; the
          // flag is true here and false in UndoAsync.
          _origParentItemVM.SwapChildren(_originalIndices[i], _newIndex + i, true);
          m_vm_CurrentTaskModelOrig.SwapChildren(_originalIndices[i], _newIndex + i, true);

          if (origTask != null)
          {
            origTask.MoveStep(_originalIndices[i], _newIndex + i, true);
          }
          else
          {
            origPalette.MoveStep(_originalIndices[i], _newIndex + i, true);
          }
        }

      }
      // Final positions are read from the target's children after all moves.
      _finalIndices = new int[_items.Length];
      for (int i = 0; i < _items.Length; i++)
      {
        int final = _newParentItemVM.Children.IndexOf(_items[i]);
        _finalIndices[i] = final;
      }

      _file.IsDirty = true;
      Project.Current.SetDirty(true);

      // During a redo, FixUI selects the first moved step under the target. Otherwise the view
      // model refreshes and moves to the first item's final index; for a palette target it first
      // finds the palette's index among the current task's children.
      if (_isInUndoRedo)
      {
        TaskAssistantBaseItem item = (_items[0].Model as TaskAssistantTreeViewItem).Item as TaskAssistantBaseItem;
        await FixUI(m_vm_CurrentTaskModelNew.Item, item);
      }
      else if (_vm != null)
      {
        if (newTask != null)
        {
          await _vm.RefreshAndMoveToStep(_finalIndices[0]);
        }
        else
        {
          int parentPaletteIndex = _parentTaskVM.Children.IndexOf(_newParentItemVM);
          await _vm.RefreshAndMoveToPaletteStep(parentPaletteIndex, _finalIndices[0], true);
        }
      }
    }

    protected override async Task RedoAsync()
    {
      _isInUndoRedo = true;
      await DoAsync();
    }

    protected override async Task UndoAsync()
    {

      // Applies the same parent checks as DoAsync, then moves each item from its final index back
      // to its original index.
      bool different = !(_newParentItemVM == _origParentItemVM);
      TaskAssistantTask origTask = null;
      TaskAssistantPalette origPalette = null;
      if (_origParentItemVM != null)
      {
        origTask = (_origParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantTask;
        origPalette = (_origParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantPalette;
      }

      if (origTask == null && origPalette == null) return;

      TaskAssistantTask newTask = null;
      TaskAssistantPalette newPalette = null;
      if (_newParentItemVM != null)
      {
        newTask = (_newParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantTask;
        newPalette = (_newParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantPalette;
      }

      if (newTask == null && newPalette == null) return;

      var m_vm_CurrentTaskModelNew = _newParentItemVM.Model as TaskAssistantTreeViewItem;
      var m_vm_CurrentTaskModelOrig = _origParentItemVM.Model as TaskAssistantTreeViewItem;


      for (int i = 0; i < _items.Length; i++)
      {
        TaskAssistantBaseItem item = (_items[i].Model as TaskAssistantTreeViewItem).Item as TaskAssistantBaseItem;
        if (different)
        {
          // A transferred item is removed at its final index from the target's three lists.
          _newParentItemVM.Children.RemoveAt(_finalIndices[i]);
          m_vm_CurrentTaskModelNew.Children.RemoveAt(_finalIndices[i]);
          if (newTask != null)
          {
            newTask.Items.RemoveAt(_finalIndices[i]);
          }
          else
          {
            newPalette.Items.RemoveAt(_finalIndices[i]);
          }


          // A target left empty is collapsed, and the source is re-expanded after reinsertion.
          if (_newParentItemVM.Children.Count == 0)
            _newParentItemVM.IsExpanded = false;

          TaskAssistantTreeViewItem projItem = _items[i].Model as TaskAssistantTreeViewItem;
          // The item returns to its original index in each of the source's three lists.
          _origParentItemVM.InsertChild(_originalIndices[i], _items[i]);
          m_vm_CurrentTaskModelOrig.InsertChild(_originalIndices[i], projItem);
          if (origTask != null)
          {
            origTask.Items.Insert(_originalIndices[i], item);
          }
          else
          {
            origPalette.Items.Insert(_originalIndices[i], item as TaskAssistantStep);
          }
          _origParentItemVM.IsExpanded = true;

        }
        else
        {

          // A reorder within the same parent is reversed from the final to the original index,
          // with the flag false.
          _origParentItemVM.SwapChildren(_finalIndices[i], _originalIndices[i], false);
          m_vm_CurrentTaskModelOrig.SwapChildren(_finalIndices[i], _originalIndices[i], false);
          if (origTask != null)
          {
            origTask.MoveStep(_finalIndices[i], _originalIndices[i], false);
          }
          else
          {
            origPalette.MoveStep(_finalIndices[i], _originalIndices[i], false);
          }
        }
      }

      // Refreshes the UI with the first item selected under its original parent.
      TaskAssistantBaseItem current = (_items[0].Model as TaskAssistantTreeViewItem).Item as TaskAssistantBaseItem;
      await FixUI(m_vm_CurrentTaskModelOrig.Item, current);
    }

    /// <summary>
    /// Passes the current task, the parent object and the item to select to the base FixUI with the
    /// General panel.
    /// </summary>
    private async Task FixUI(TaskAssistantXMLObject parent, TaskAssistantBaseItem baseItem)
    {
      TaskAssistantTask task = (_parentTaskVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantTask;
      await FixUI(task, parent, baseItem, TaskAssistantModule.DesignerPanelTypes.General);
        }
  }
}
