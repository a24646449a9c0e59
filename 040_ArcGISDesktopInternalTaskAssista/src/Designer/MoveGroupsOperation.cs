/*
 * Moves one or more task groups to a new position as an undoable designer operation. The
 * constructor records each item's current index, taken from the top-level tasks collection or from
 * its parent's children. DoAsync reorders three things together with the same indices: the
 * view-model collection, the parallel project-item list and the file's group order. It then
 * records where each item landed. UndoAsync uses those final indices to move each item back to its
 * original index, so DoAsync must run before UndoAsync. RedoAsync repeats DoAsync and then
 * refreshes the designer UI.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal class MoveGroupsOperation : BaseOperation
  {
    /// <summary>
    /// Items being moved; item i is aimed at position _newIndex + i.
    /// </summary>
    private TaskAssistantTreeViewItemViewModel[] _items;
    private TaskAssistantFile _file;
    /// <summary>
    /// Project tree items, edited with the same indices as _tasks so that the two lists stay
    /// parallel.
    /// </summary>
    private List<TaskAssistantTreeViewItem> _projectItems;
    private System.Collections.ObjectModel.ObservableCollection<TaskAssistantTreeViewItemViewModel> _tasks;
    private TaskAssistantTreeViewItemViewModel _newParentItemVM;
    /// <summary>
    /// Parent of the first item only; DoAsync compares it with the target parent to decide whether
    /// reordering happens.
    /// </summary>
    private TaskAssistantTreeViewItemViewModel _origParentItemVM;
    private int _newIndex;
    /// <summary>
    /// Per-item index before the move, captured once here so that every redo and undo starts from
    /// the same positions.
    /// </summary>
    private int[] _originalIndices;
    /// <summary>
    /// Per-item index after the move; each DoAsync call recomputes it and UndoAsync reads it.
    /// </summary>
    private int[] _finalIndices;
    /// <summary>
    /// Set by DoAsync; while it is null or empty, Name falls back to the count form.
    /// </summary>
    private string _singleGroupName;

    internal MoveGroupsOperation(TaskAssistantTreeViewItemViewModel[] items, int newIndex, TaskAssistantTreeViewItemViewModel newParent, TaskAssistantFile file, List<TaskAssistantTreeViewItem> projectItems, System.Collections.ObjectModel.ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks)
    {
      _items = items;
      _file = file;
      _newIndex = newIndex;
      _newParentItemVM = newParent;
      _projectItems = projectItems;
      _tasks = Tasks;
      _originalIndices = new int[items.Length];
      for (int i = 0; i < items.Length; i++)
      {
        // Top-level items are looked up in _tasks and nested items in their parent's Children; an
        // item that is not found gives -1.
        TaskAssistantTreeViewItemViewModel origparent = items[i].Parent;
        if (i == 0) _origParentItemVM = origparent;
        int orig;
        if (origparent == null)
        {
          orig = _tasks.IndexOf(items[i]);
        }
        else
        {
          orig = origparent.Children.IndexOf(items[i]);
        }
        _originalIndices[i] = orig;
      }
    }

    public override string Name
    {
      get
      {
        if (!string.IsNullOrEmpty(_singleGroupName))
          return string.Format(OperationsRes.MoveGroup, _singleGroupName);
        return string.Format(OperationsRes.MoveGroups, _items.Length);
      }
    }

    public override string Category
    {
      get
      {
        return OperationsRes.CategoryTaskDesigning;
      }
    }

    protected override async Task DoAsync()
    {
      if (_items.Length == 1) _singleGroupName = _items[0].Name;
      else _singleGroupName = string.Empty;

      // The loop below changes positions only when the target parent is the first item's original
      // parent.
      bool different = !(_newParentItemVM == _origParentItemVM);
      for (int i = 0; i < _items.Length; i++)
      {
        if (!different)
        {
          #region Positioning inside parent or TaskAssistantPanel
          // The target for item i is clamped to the group count, and with exactly one group the
          // clamp gives 0. Example: 3 groups, _newIndex 5, i 0 gives 3.
          int newi = _newIndex + i;
          if (newi > _file.TaskGroups.Count)
          {
            newi = _file.TaskGroups.Count;
            if (newi == 1) newi = 0;
          }

          // Removing the item shifts later slots left by one, so a target past the next slot is
          // decremented. Example: original 0 with newi 3 becomes 2, while newi 1 stays 1.
          _tasks.RemoveAt(_originalIndices[i]);
          if (newi > _originalIndices[i] + 1) newi -= 1;
          // A target past the end appends instead of inserting.
          if (newi <= _tasks.Count - 1)
            _tasks.Insert(newi, _items[i]);
          else
            _tasks.Add(_items[i]);

          // The project item is read before removal so it can be reinserted at the same newi as
          // the view model.
          TaskAssistantTreeViewItem movedProjectItem = _projectItems[_originalIndices[i]];
          _projectItems.RemoveAt(_originalIndices[i]);
          if (newi <= _projectItems.Count - 1)
            _projectItems.Insert(newi, movedProjectItem);
          else
            _projectItems.Add(movedProjectItem);
          #endregion
          // The file's group order is moved to the unadjusted _newIndex + i, not to the clamped
          // newi used for the collections.
          _file.MoveGroup(_originalIndices[i], _newIndex + i, true);
        }
      }
      // Final positions are read back after all moves, from _tasks for a top-level target or from
      // the new parent's children otherwise.
      _finalIndices = new int[_items.Length];
      for (int i = 0; i < _items.Length; i++)
      {
        int final;
        if (_newParentItemVM == null)
        {
          final = _tasks.IndexOf(_items[i]);
        }
        else
        {
          final = _newParentItemVM.Children.IndexOf(_items[i]);
        }
        _finalIndices[i] = final;
      }

      _file.IsDirty = true;
      Project.Current.SetDirty(true);

      // Yields briefly before the operation completes.
      await Task.Delay(10);
    }

    protected override async Task RedoAsync()
    {
      await DoAsync();

      // After the redo, the UI is refreshed with the first moved item selected.
      await FixUI(_items[0]);
    }

    protected override async Task UndoAsync()
    {
      for (int i = 0; i < _items.Length; i++)
      {
        #region Positioning inside parent or TaskAssistantPanel
        // Each item is taken from its final index and put back at its original one, appending when
        // that index is past the end.
        int newi = _originalIndices[i];

        _tasks.RemoveAt(_finalIndices[i]);
        if (newi <= _tasks.Count - 1)
          _tasks.Insert(newi, _items[i]);
        else
          _tasks.Add(_items[i]);

        TaskAssistantTreeViewItem movedProjectItem = _projectItems[_finalIndices[i]];
        _projectItems.RemoveAt(_finalIndices[i]);
        if (newi <= _projectItems.Count - 1)
          _projectItems.Insert(newi, movedProjectItem);
        else
          _projectItems.Add(movedProjectItem);
        #endregion

        // Reverts the file's group order with the indices swapped; the flag is false here and true
        // in DoAsync.
        _file.MoveGroup(_finalIndices[i], _originalIndices[i], false);
      }

      await FixUI(_items[0]);
    }

    private async Task FixUI(TaskAssistantTreeViewItemViewModel itemToSelect)
    {
      // Uses the General designer panel with no secondary item.
      await FixUI(itemToSelect, null, TaskAssistantModule.DesignerPanelTypes.General);
    }
  }
}
