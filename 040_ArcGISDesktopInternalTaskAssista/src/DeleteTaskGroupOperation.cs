/*
 * Deletes a task group from the file's TaskGroups, the flat project item list and the tree's view
 * model collection, marks the file and project dirty, and puts the group back on undo. The code
 * uses one index for all three lists, so it assumes groups sit first, in the same order, in
 * _projectItems and _tasks, ahead of project-level tasks. Selection changes only during undo or
 * redo, through FixUI and only when _fixUISelection is set.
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
  internal class DeleteTaskGroupOperation : BaseOperation
  {
    private TaskAssistantFile _file;
    private List<TaskAssistantTreeViewItem> _projectItems;
    private ObservableCollection<TaskAssistantTreeViewItemViewModel> _tasks;
    /// <summary>
    /// The group's position in TaskGroups, recorded by DoAsync and reused by UndoAsync for all
    /// three lists.
    /// </summary>
    int _groupIndex;
    private TaskAssistantGroup _group;
    private TaskAssistantGroupItem _groupItem;
    private TaskAssistantGroupProjectItemViewModel _groupItemVM;
    private bool _fixUISelection;
    private bool _isInUndoRedo;

    internal DeleteTaskGroupOperation(TaskAssistantGroupProjectItemViewModel itemVM, TaskAssistantFile file, List<TaskAssistantTreeViewItem> projectItems, ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks, bool fixUISelection = true)
    {
      _groupItemVM = itemVM;
      _file = file;
      _projectItems = projectItems;
      _tasks = Tasks;
      _group = null;
      _groupItem = null;
      _groupIndex = -1;
      _fixUISelection = fixUISelection;
    }

    public override string Name
    {
      get
      {
        return string.Format(LocalResources.OperationsRes.DeleteTaskGroup, _groupItemVM.Name);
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
      if (_groupItemVM != null)
      {
        _groupItem = _groupItemVM.Model as TaskAssistantGroupItem;
        _group = _groupItem.Item as TaskAssistantGroup;
        _groupIndex = _file.TaskGroups.ToList().IndexOf(_group);
        int index = -1;
        index = _groupIndex;
        // Choose the item to select after removal: with 3 groups, deleting index 2 selects index
        // 1. Deleting the only group while tasks exist gives 0, the first task once the group is
        // gone. Deleting the only group with no tasks gives -1, so nothing is selected.
        if (index == _file.TaskGroups.Count - 1)
        {
          index--;
        }
        if (_file.TaskGroups.Count == 1 && _file.Tasks.Count > 0) index = 0;
        _file.TaskGroups.RemoveAt(_groupIndex);
        _projectItems.Remove(_groupItem);
        _tasks.Remove(_groupItemVM);
        _file.IsDirty = true;
        ArcGIS.Desktop.Core.Project.Current.SetDirty(true);
        TaskAssistantTreeViewItemViewModel itemToSelect = null;
        if (index != -1)
        {
          itemToSelect = _tasks[index];
        }
        // The first deletion leaves selection alone; only redo moves it.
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
      // Restore in place when the old index is still inside the list; otherwise the group was last
      // and is appended to TaskGroups.
      if (_groupIndex >= 0 && _groupIndex < _file.TaskGroups.Count)
      {
        _file.TaskGroups.Insert(_groupIndex, _group);
        _projectItems.Insert(_groupIndex, _groupItem);
        _tasks.Insert(_groupIndex, _groupItemVM);
      }
      else
      {
        _file.TaskGroups.Add(_group);
        if (_file.Tasks.Count > 0)
        {
          // After the Add, Count - 1 is the slot just past the other groups, so the group goes
          // before the first project-level task in both display lists.
          _projectItems.Insert(_file.TaskGroups.Count - 1, _groupItem);
          _tasks.Insert(_file.TaskGroups.Count - 1, _groupItemVM);
        }
        else
        {
          _projectItems.Add(_groupItem);
          _tasks.Add(_groupItemVM);
        }
      }
      await FixUI(_groupItemVM);
    }
    private async Task FixUI(TaskAssistantTreeViewItemViewModel itemToSelect)
    {
      if (!_fixUISelection)
        return;

      // No step view model is passed, so navigation targets the item alone.
      await FixUI(itemToSelect, null, ArcGIS.Desktop.TaskAssistant.TaskAssistantModule.DesignerPanelTypes.General);
    }
  }
}
