/*
 * Inserts a new task group into the file's TaskGroups, the project item list and the tree's view
 * model list, and can undo that insert. Placement follows the selection captured at construction:
 * right after a selected group, otherwise after the last group, so groups stay ahead of tasks. The
 * group item and its view model are built on the first DoAsync and reused, so undo and redo move
 * the same instances. PIVM exposes that view model to callers such as the paste operation, which
 * uses it as the parent for pasted tasks.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.TaskAssistant;
using static ArcGIS.Desktop.TaskAssistant.TaskAssistantModule;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
	/// <summary>
	/// This class adds a new task group
	/// </summary>
	internal class NewTaskGroupOperation : BaseOperation
	{
		private TaskAssistantGroup _newGroup;
		private TaskAssistantFile _file;
		private TaskAssistantTreeViewItemViewModel _selectedTreeItem;
		private List<TaskAssistantTreeViewItem> _projectItems;
		/// <summary>
		/// Top-level tree view models, kept in the same positions as _projectItems.
		/// </summary>
		private ObservableCollection<TaskAssistantTreeViewItemViewModel> _tasks;
		/// <summary>
		/// Position of the selected group in _tasks, or -1 when nothing is selected or the
		/// selection is not a group.
		/// </summary>
		private int _selectedIndex;
		private bool _fixUISelection;
		private bool _isInUndoRedo;
		private TaskAssistantGroupItem _newItem;
		private TaskAssistantGroupProjectItemViewModel _newItemVM;

		/// <summary>
		/// Operation constructor
		/// </summary>
		/// <param name="newGroup"></param>
		/// <param name="file"></param>
		/// <param name="selectedTreeItem"></param>
		/// <param name="projectItems"></param>
		/// <param name="Tasks"></param>
		/// <param name="fixUISelection"></param>
		internal NewTaskGroupOperation(TaskAssistantGroup newGroup, TaskAssistantFile file, TaskAssistantTreeViewItemViewModel selectedTreeItem,
			List<TaskAssistantTreeViewItem> projectItems, ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks, bool fixUISelection = true)
		{
			_newGroup = newGroup;
			_file = file;
			_selectedTreeItem = selectedTreeItem;

			_projectItems = projectItems;
			_tasks = Tasks;
			if (_selectedTreeItem != null && _selectedTreeItem is TaskAssistantGroupProjectItemViewModel)
				_selectedIndex = _tasks.IndexOf(_selectedTreeItem);
			else
				_selectedIndex = -1;

			_newItem = null;
			_newItemVM = null;
			_fixUISelection = fixUISelection;
		}

		/// <summary>
		/// Operation Name
		/// </summary>
		public override string Name
		{
			get
			{
				return OperationsRes.NewTaskGroup;
			}
		}


		/// <summary>
		/// Operation Category
		/// </summary>
		public override string Category
		{
			get
			{
				return OperationsRes.CategoryTaskDesigning;
			}
		}

		#region This section handles the statndard path when undo/redo is used - Do is REDO, Undo is UNDO

		/// <summary>
		/// For use on undo/redo
		/// </summary>
		/// <returns></returns>
		internal async Task ExecuteDo()
		{
			_isInUndoRedo = false;
			await DoAsync();
		}

		/// <summary>
		/// For use on undo/redo
		/// </summary>
		/// <returns></returns>
		internal async Task ExecuteUndo()
		{
			_isInUndoRedo = true;
			await UndoAsync();
		}

		internal TaskAssistantGroupProjectItemViewModel PIVM
		{
			get
			{
				return _newItemVM;
			}
		}
		#endregion

		/// <summary>
		/// Perform the add 
		/// </summary>
		/// <returns></returns>
		protected async override Task DoAsync()
		{
			//only 1 of these should be null and both cannot be null!
			if (_newItem == null)
				_newItem = new TaskAssistantGroupItem(null, _newGroup);

			if (_newItemVM == null)
				_newItemVM = new TaskAssistantGroupProjectItemViewModel(_newItem);

			//insert into the project value objects
			if (_selectedIndex != -1)
			{
				// One index serves all three lists, which holds while groups fill the front of
				// both view lists in TaskGroups order.
				_file.TaskGroups.Insert(_selectedIndex + 1, _newGroup);
				_projectItems.Insert(_selectedIndex + 1, _newItem);
				_tasks.Insert(_selectedIndex + 1, _newItemVM);
			}
			else
			{
				_file.TaskGroups.Add(_newGroup);
				// Places the group after the existing groups and before the first task. For
				// example, two groups and three tasks give TaskGroups.Count 3, so the new group
				// lands at 2. With no tasks, appending reaches the same place.
				if (_file.Tasks.Count > 0)
				{
					_projectItems.Insert(_file.TaskGroups.Count - 1, _newItem);
					_tasks.Insert(_file.TaskGroups.Count - 1, _newItemVM);
				}
				else
				{
					_projectItems.Add(_newItem);
					_tasks.Add(_newItemVM);
				}
			}

			_newItemVM.IsSelected = true;

			_file.IsDirty = true;
			Project.Current.SetDirty(true);

			// Only undo and redo reselect through FixUI; a first run relies on IsSelected alone.
			if (_isInUndoRedo)
				await FixUI(_newItemVM);
		}

		/// <summary>
		/// Redo - calls DoAsync()
		/// </summary>
		/// <returns></returns>
		protected override Task RedoAsync()
		{
			_isInUndoRedo = true;
			return DoAsync();
		}

		/// <summary>
		/// Undo a new task
		/// </summary>
		/// <returns></returns>
		protected async override Task UndoAsync()
		{
			// Nothing is undone if DoAsync has never run.
			if (_newItemVM != null)
			{
				var index = _file.TaskGroups.ToList().IndexOf(_newGroup);

				_file.TaskGroups.RemoveAt(index);
				_projectItems.Remove(_newItem);
				_tasks.Remove(_newItemVM);

				// Reselects the item that was selected when the operation was created.
				await FixUI(_selectedTreeItem);

				// Once the file holds no tasks or groups, the task file is highlighted in the task
				// assistant view.
				if (_file.Tasks.Count == 0 && _file.TaskGroups.Count == 0)
				{
					TaskAssistantModule.Current.GetTaskAssistantViewModel().IsTaskFileHighlighted = true;
				}
			}
		}

		/// <summary>
		/// FixUI
		/// </summary>
		/// <param name="itemToSelect"></param>
		/// <returns></returns>
		private async Task FixUI(TaskAssistantTreeViewItemViewModel itemToSelect)
		{
			// When this is off, the lists change without touching the designer selection.
			if (!_fixUISelection)
				return;
			await FixUI(itemToSelect, null, DesignerPanelTypes.General);
		}
	}
}
