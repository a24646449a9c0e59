/*
 * Deletes a task either from its task group, when the view model has a parent, or from the project
 * level, keeping the model, tree item and view model collections in sync. DoAsync records where
 * the task was and picks a neighbouring item to select. UndoAsync reinserts the same objects,
 * choosing the group or project branch by whether a parent was recorded. Both change the dirty
 * state only through DoAsync. Selection is moved only during undo or redo.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal class DeleteTaskOperation : BaseOperation
  {
    private TaskAssistantFile _file;
    private List<TaskAssistantTreeViewItem> _projectItems;
    private ObservableCollection<TaskAssistantTreeViewItemViewModel> _tasks;

    /// <summary>
    /// Set by DoAsync; non-null means the task belonged to a group, and UndoAsync uses it to pick
    /// its branch.
    /// </summary>
    private TaskAssistantTreeViewItemViewModel _parentVM;
    int _taskIndex;
    /// <summary>
    /// For a grouped task this equals _taskIndex; for a project-level task it is the position in
    /// _projectItems, which counts the groups placed before the tasks.
    /// </summary>
    int _projectIndex;
    private TaskAssistantTask _task;
    private TaskAssistantTaskItem _taskItem;
    private TaskAssistantTreeViewItemViewModel _taskItemVM;
    private bool _fixUISelection;
    private bool _isInUndoRedo;

    internal DeleteTaskOperation(TaskAssistantTreeViewItemViewModel itemVM, TaskAssistantFile file, List<TaskAssistantTreeViewItem> projectItems, ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks, bool fixUISelection = true)
    {
      _taskItemVM = itemVM;
      _file = file;
      _projectItems = projectItems;
      _tasks = Tasks;
      _task = null;
      _taskItem = null;
      _taskIndex = -1;
      _projectIndex = -1;
      _fixUISelection = fixUISelection;
    }

    public override string Name
    {
      get
      {
        return string.Format(LocalResources.OperationsRes.DeleteTask, _taskItemVM.Name);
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
      if (_taskItemVM != null)
      {
        int index = -1;
        TaskAssistantTreeViewItemViewModel itemToSelect = null;
        _parentVM = _taskItemVM.Parent;
        _taskItem = _taskItemVM.Model as TaskAssistantTaskItem;
        _task = _taskItem.Item as TaskAssistantTask;
        if (_parentVM != null) //deleting a task in a task group
        {
          var group = (_parentVM.Model as TaskAssistantTreeViewItem).Item as TaskAssistantGroup;
          _taskIndex = group.Tasks.ToList().IndexOf(_task);
          _projectIndex = _taskIndex;
          index = _taskIndex;
          // With 3 tasks in a group, deleting index 2 selects 1; deleting index 0 keeps 0, which
          // after removal is the old second task.
          if (index == group.Tasks.Count - 1)
          {
            index--;
          }
          // if there is only one task, there is nothing to select
          if (group.Tasks.Count == 1) index = -1;
          group.Tasks.Remove(_task);
          (_parentVM.Model as TaskAssistantTreeViewItem).Children.Remove(_taskItem);
          _parentVM.Children.Remove(_taskItemVM);
          if (_parentVM.Children.Count == 0)
          {
            _parentVM.IsExpanded = false;
          }
          //make sure we do not try and go to an invalid index.
          if (index != -1)
            itemToSelect = _parentVM.Children[index];
          else
            itemToSelect = _parentVM;
        }
        else //deleting a task at the project level (or lost and found!)
        {
          _taskIndex = _file.Tasks.ToList().IndexOf(_task);
          _projectIndex = _projectItems.ToList().IndexOf(_taskItem);
          index = _taskIndex;
          if (index == _file.Tasks.Count - 1)
          {
            index--;
          }
          if (_file.Tasks.Count == 1) index = -1;

          _file.Tasks.Remove(_task);
          _projectItems.Remove(_taskItem);
          _tasks.Remove(_taskItemVM);

          if (index != -1)
          {
            // Convert a Tasks position to a display position by skipping the groups: with 2 groups
            // and tasks [A,B,C], deleting B gives 1 + 2 = 3, and _tasks [G1,G2,A,C] at 3 is C.
            index += _file.TaskGroups.Count();
            itemToSelect = _tasks[index];
          }
          else if (_file.TaskGroups.Count > 0)
          {
            index = _file.TaskGroups.Count - 1;
            itemToSelect = _tasks[index];
          }
        }
        _file.IsDirty = true;
        ArcGIS.Desktop.Core.Project.Current.SetDirty(true);
        if (_isInUndoRedo)
        {
          await FixUI(itemToSelect);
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
      if (_parentVM != null)
      {
        var tItem = _parentVM.Model as TaskAssistantTreeViewItem;
        var group = tItem.Item as TaskAssistantGroup;
        // The Contains checks keep the task from entering group.Tasks twice; the two Children
        // lists are inserted without such a check.
        if (_taskIndex >= 0 && _taskIndex < group.Tasks.Count)
        {
          if (!group.Tasks.Contains(_task))
            group.Tasks.Insert(_taskIndex, _task);
          tItem.Children.Insert(_taskIndex, _taskItem);
          _parentVM.Children.Insert(_taskIndex, _taskItemVM);
          _parentVM.IsExpanded = true;
        }
        else
        {
          if (!group.Tasks.Contains(_task))
            group.Tasks.Add(_task);
          tItem.Children.Add(_taskItem);
          _parentVM.Children.Add(_taskItemVM);
          _parentVM.IsExpanded = true;
        }
      }
      else
      {
        // Project-level restore uses separate indices for the model list and the two display
        // lists, each falling back to appending when out of range.
        if (_taskIndex >= 0 && _taskIndex < _file.Tasks.Count)
        {
          _file.Tasks.Insert(_taskIndex, _task);
        }
        else
        {
          _file.Tasks.Add(_task);
        }

        if (_projectIndex >= 0 && _projectIndex < _projectItems.Count)
        {
          _projectItems.Insert(_projectIndex, _taskItem);
          _tasks.Insert(_projectIndex, _taskItemVM);
        }
        else
        {
          _projectItems.Add(_taskItem);
          _tasks.Add(_taskItemVM);
        }
      }
      await FixUI(_taskItemVM);
    }

    private async Task FixUI(TaskAssistantTreeViewItemViewModel itemToSelect)
    {
      if (!_fixUISelection)
        return;

      await FixUI(itemToSelect, null, ArcGIS.Desktop.TaskAssistant.TaskAssistantModule.DesignerPanelTypes.General);
    }
  }
}
