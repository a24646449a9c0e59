/*
 * Moves one or more tasks with a shared parent between task groups and the top level of a task
 * file, or within either, as an undoable designer operation. The top-level view-model collection
 * and project-item list hold the groups first and the ungrouped tasks after them. Top-level
 * positions are therefore converted to file task indices by subtracting the group count. DoAsync
 * handles three cases: a move to a different parent, a reorder inside a group, and a reorder at
 * the top level. It records final indices, which UndoAsync uses to reverse each case, and
 * RedoAsync reruns DoAsync and refreshes the UI.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal class MoveTasksOperation : BaseOperation
  {
    /// <summary>
    /// Items being moved; item i is aimed at position _newIndex + i.
    /// </summary>
    private TaskAssistantTreeViewItemViewModel[] _items;
    private TaskAssistantFile _file;
    /// <summary>
    /// Project tree items, edited in step with _tasks at the same positions.
    /// </summary>
    private List<TaskAssistantTreeViewItem> _projectItems;
    private System.Collections.ObjectModel.ObservableCollection<TaskAssistantTreeViewItemViewModel> _tasks;
    private TaskAssistantTreeViewItemViewModel _newParentItemVM;
    /// <summary>
    /// Shared parent of all items, or null when they start at the top level.
    /// </summary>
    private TaskAssistantTreeViewItemViewModel _origParentItemVM;
    private int _newIndex;
    /// <summary>
    /// Each item's index before the move: its position in _tasks for top-level items, or among the
    /// group's children otherwise.
    /// </summary>
    private int[] _originalIndices;
    /// <summary>
    /// Each item's index after the move: for a top-level target its index in the file's task list
    /// rather than in _tasks, otherwise its index among the group's children.
    /// </summary>
    private int[] _finalIndices;
    private string _singleTaskName;

    internal MoveTasksOperation(TaskAssistantTreeViewItemViewModel[] items, int newIndex, TaskAssistantTreeViewItemViewModel newParent,
      TaskAssistantFile file, List<TaskAssistantTreeViewItem> projectItems, 
      System.Collections.ObjectModel.ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks)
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
        TaskAssistantTreeViewItemViewModel origparent = items[i].Parent;
        if (i == 0) _origParentItemVM = items[i].Parent;
        // All items must share the first item's parent, because every index is recorded against
        // that one container.
        if (_origParentItemVM != origparent)
          throw new ArgumentException("Tasks with different parents cannot be moved in unison.");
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
        if (!string.IsNullOrEmpty(_singleTaskName))
          return string.Format(OperationsRes.MoveTask, _singleTaskName);
        return string.Format(OperationsRes.MoveTasks, _items.Length);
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
      if (_items.Length == 1) _singleTaskName = _items[0].Name;
      else _singleTaskName = string.Empty;

      bool different = !(_newParentItemVM == _origParentItemVM);
      for (int i = 0; i < _items.Length; i++)
      {
        TaskAssistantGroup origGroup = null;
        if (_origParentItemVM != null)
        {
          // The source group stays null when the tasks start at the top level.
          origGroup = (_origParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantGroup;
        }

        TaskAssistantTask task = (_items[i].Model as TaskAssistantTreeViewItem).Item as TaskAssistantTask;
        if (different)
        {
          // Moving out of a group removes the item at its recorded index from the group view model
          // and its tree item, and removes the task from the group's list by value.
          if (_origParentItemVM != null)
          {
            _origParentItemVM.Children.RemoveAt(_originalIndices[i]);
            (_origParentItemVM.Model as TaskAssistantTreeViewItem).Children.RemoveAt(_originalIndices[i]);
            origGroup.Tasks.Remove(task);
            if (_origParentItemVM.Children.Count == 0)
              _origParentItemVM.IsExpanded = false;
          }
          else
          {
            // Moving out of the top level removes the view model, project item and file task by
            // value rather than by index.
            _tasks.Remove(_items[i]);
            _projectItems.Remove(_items[i].Model as TaskAssistantTreeViewItem);
            _file.Tasks.Remove(task);
          }

          TaskAssistantTreeViewItem projItem = _items[i].Model as TaskAssistantTreeViewItem;

          if (_newParentItemVM != null)
          {
            // Moving into a group inserts item i at _newIndex + i in the view model, the tree item
            // and the group's task list.
            _newParentItemVM.InsertChild(_newIndex + i, _items[i]); //Inserts the TaskAssistantTreeViewItemViewModel
            (_newParentItemVM.Model as TaskAssistantTreeViewItem).InsertChild(_newIndex + i, projItem);
                        ((_newParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantGroup).Tasks.Insert(_newIndex + i, task);
            _newParentItemVM.IsExpanded = true;
          }
          else
          {
            // Moving into the top level detaches the item from any parent and inserts it at
            // _newIndex + i. The file index is that position minus the group count, clamped at 0.
            // Example: 2 groups, _newIndex 3, i 0 gives file index 1.
            _items[i].MakeOrphan();
            projItem.MakeOrphan();
            _tasks.Insert(_newIndex + i, _items[i]); //Inserts the TaskAssistantTreeViewItemViewModel
            _projectItems.Insert(_newIndex + i, projItem);
            int taski = (_newIndex + i) - _file.TaskGroups.Count;
            if (taski < 0) taski = 0;
            _file.Tasks.Insert(taski, task);
          }
        }
        else if (_origParentItemVM != null)
        {
          // A reorder within the same group moves the item in all three places, with the flag
          // true.
          _origParentItemVM.SwapChildren(_originalIndices[i], _newIndex + i, true);
          (_origParentItemVM.Model as TaskAssistantTreeViewItem).SwapChildren(_originalIndices[i], _newIndex + i, true);
          origGroup.MoveTask(_originalIndices[i], _newIndex + i, true);
        }
        else
        {
          #region Positioning inside parent or TaskAssistantPanel
          // Ungrouped tasks sit after the groups, so a target before the group count is raised to
          // it. Example: 3 groups, _newIndex 1 becomes 3.
          int newi = _newIndex + i;
          if (newi < _file.TaskGroups.Count)
          {
            newi = _file.TaskGroups.Count;
          }

          _tasks.RemoveAt(_originalIndices[i]);
          // Removing the item shifts later slots left by one, so a target past the next slot is
          // decremented.
          if (newi > _originalIndices[i] + 1) newi -= 1;
          if (newi <= _tasks.Count - 1)
            _tasks.Insert(newi, _items[i]);
          else
            _tasks.Add(_items[i]);

          // The project item is read before removal so it can be reinserted at the same newi.
          TaskAssistantTreeViewItem movedProjectItem = _projectItems[_originalIndices[i]];
          _projectItems.RemoveAt(_originalIndices[i]);
          if (newi <= _projectItems.Count - 1)
            _projectItems.Insert(newi, movedProjectItem);
          else
            _projectItems.Add(movedProjectItem);

          // File indices exclude the groups: subtract the group count, clamp at 0, then add i.
          // Example: 2 groups, _newIndex 4, original 2 gives a file move from 0 to 2, and no move
          // happens when the two indices match.
          int fileNewIndex = _newIndex - _file.TaskGroups.Count;
          if (fileNewIndex < 0) fileNewIndex = 0;
          fileNewIndex = fileNewIndex + i;
          int fileOrigIndex = _originalIndices[i] - _file.TaskGroups.Count;
          if (fileOrigIndex < 0) fileOrigIndex = 0;
          if (fileOrigIndex != fileNewIndex)
          {
            _file.MoveTask(fileOrigIndex, fileNewIndex, true);
          }

          #endregion
        }

      }
      _finalIndices = new int[_items.Length];
      for (int i = 0; i < _items.Length; i++)
      {
        int final;
        if (_newParentItemVM == null)
        {
          TaskAssistantTask task = (_items[i].Model as TaskAssistantTreeViewItem).Item as TaskAssistantTask;
          // A top-level target's final index comes from the file's task list, which matches the
          // file index UndoAsync expects.
          final = _file.Tasks.ToList().IndexOf(task);
        }
        else
        {
          final = _newParentItemVM.Children.IndexOf(_items[i]);
        }
        _finalIndices[i] = final;
      }

      _file.IsDirty = true;
      Project.Current.SetDirty(true);

      await Task.Delay(10);
    }

    protected override async Task RedoAsync()
    {
      await DoAsync();

      await FixUI(_items[0]);
    }

    protected override async Task UndoAsync()
    {
      // Reverses each of DoAsync's cases, using the same parent tests.
      bool different = !(_newParentItemVM == _origParentItemVM);
      for (int i = 0; i < _items.Length; i++)
      {
        TaskAssistantGroup origGroup = null;
        if (_origParentItemVM != null)
        {
          origGroup = (_origParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantGroup;
        }

        TaskAssistantTask task = (_items[i].Model as TaskAssistantTreeViewItem).Item as TaskAssistantTask;
        if (different)
        {
          if (_origParentItemVM != null)
          {
            // Group to group: the item is removed at its final index from the target group, then
            // reinserted at its original index in the source group, which is expanded.
            if (_newParentItemVM != null)
            {
              TaskAssistantGroup newGroup = (_newParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantGroup;
              _newParentItemVM.Children.RemoveAt(_finalIndices[i]);
              (_newParentItemVM.Model as TaskAssistantTreeViewItem).Children.RemoveAt(_finalIndices[i]);
              newGroup.Tasks.Remove(task);
              if (_newParentItemVM.Children.Count == 0)
                _newParentItemVM.IsExpanded = false;
              TaskAssistantTreeViewItem projItem = _items[i].Model as TaskAssistantTreeViewItem;
              _origParentItemVM.InsertChild(_originalIndices[i], _items[i]);
              (_origParentItemVM.Model as TaskAssistantTreeViewItem).InsertChild(_originalIndices[i], projItem);
              origGroup.Tasks.Insert(_originalIndices[i], task);
              _origParentItemVM.IsExpanded = true;
            }
            else
            {
              // Group to top level: the final file index becomes a top-level position by adding
              // the group count and then i. Example: 2 groups, final 1, i 0 gives 3.
              int currentIndex = _finalIndices[i] + _file.TaskGroups.Count;
              currentIndex = currentIndex + i;
              _tasks.RemoveAt(currentIndex); //Removes the TaskAssistantTreeViewItemViewModel
              _projectItems.RemoveAt(currentIndex);

              // The file task list is indexed directly by the stored final index.
              _file.Tasks.RemoveAt(_finalIndices[i]);

              TaskAssistantTreeViewItem projItem = _items[i].Model as TaskAssistantTreeViewItem;
              _origParentItemVM.InsertChild(_originalIndices[i], _items[i]);
              (_origParentItemVM.Model as TaskAssistantTreeViewItem).InsertChild(_originalIndices[i], projItem);
              origGroup.Tasks.Insert(_originalIndices[i], task);
              _origParentItemVM.IsExpanded = true;
            }
          }
          else if (_newParentItemVM != null)
          {
            // Top level to group: the item leaves the target group, is detached, and returns to
            // its original top-level index. Its file index is the original position minus the
            // group count.
            TaskAssistantGroup newGroup = (_newParentItemVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantGroup;
            _newParentItemVM.Children.RemoveAt(_finalIndices[i]);
            (_newParentItemVM.Model as TaskAssistantTreeViewItem).Children.RemoveAt(_finalIndices[i]);
            newGroup.Tasks.Remove(task);
            if (_newParentItemVM.Children.Count == 0)
              _newParentItemVM.IsExpanded = false;

            _items[i].MakeOrphan();
            (_items[i].Model as TaskAssistantTreeViewItem).MakeOrphan();
            _tasks.Insert(_originalIndices[i], _items[i]); //Inserts the TaskAssistantTreeViewItemViewModel
            _projectItems.Insert(_originalIndices[i], _items[i].Model as TaskAssistantTreeViewItem);
            int taski = _originalIndices[i] - _file.TaskGroups.Count;
            _file.Tasks.Insert(taski, task);
          }
        }
        else if (_origParentItemVM != null)
        {
          // A reorder within the same group is reversed from the final to the original index, with
          // the flag false.
          _origParentItemVM.SwapChildren(_finalIndices[i], _originalIndices[i], false);
          (_origParentItemVM.Model as TaskAssistantTreeViewItem).SwapChildren(_finalIndices[i], _originalIndices[i], false);
          origGroup.MoveTask(_finalIndices[i], _originalIndices[i], false);
        }
        else
        {
          #region Positioning inside parent or TaskAssistantPanel
          // Top-level reorder: the current position in _tasks is the final file index plus the
          // group count plus i.
          int newi = _originalIndices[i];
          int currenti = _finalIndices[i] + _file.TaskGroups.Count;
          currenti += i;

          _tasks.RemoveAt(currenti);
          if (newi <= _tasks.Count - 1)
            _tasks.Insert(newi, _items[i]);
          else
            _tasks.Add(_items[i]);

          // The project item is taken from the same current position so that it stays parallel
          // with _tasks.
          TaskAssistantTreeViewItem movedProjectItem = _projectItems[currenti];
          _projectItems.RemoveAt(currenti);
          if (newi <= _projectItems.Count - 1)
            _projectItems.Insert(newi, movedProjectItem);
          else
            _projectItems.Add(movedProjectItem);

          // The file move goes from the final file index to the original index converted to a file
          // index, and is skipped when they match.
          int fileNewIndex = _originalIndices[i] - _file.TaskGroups.Count;
          if (fileNewIndex < 0) fileNewIndex = 0;
          if (fileNewIndex != _finalIndices[i])
          {
            _file.MoveTask(_finalIndices[i], fileNewIndex, false);
          }
          #endregion
        }

      }

      // Refreshes the UI with the first moved task selected.
      await FixUI(_items[0]);
    }

    private async Task FixUI(TaskAssistantTreeViewItemViewModel itemToSelect)
    {
      // Uses the General designer panel with no secondary item.
      await FixUI(itemToSelect, null, TaskAssistantModule.DesignerPanelTypes.General);
        }
  }
}
