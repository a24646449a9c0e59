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
	/// This class adds a new task to project and project items.
	/// </summary>
	/// <remarks>
	/// If the selection is an existing group then it will be placed last under that group.
	/// Otherwise it will go in tasks below the selected item.
	/// If no selection then it will be placed at the end of tasks - even if groups exist.
	/// </remarks>
	internal class NewTaskOperation : BaseOperation
	{
		private TaskAssistantTask _newTask;
		private TaskAssistantFile _file;
		private TaskAssistantTreeViewItemViewModel _selectedTreeItem;
		private List<TaskAssistantTreeViewItem> _projectItems;
		private ObservableCollection<TaskAssistantTreeViewItemViewModel> _tasks;
		private int _selectedTaskIndex;
		private int _selectedProjectIndex;
		private bool init;
		private TaskAssistantTaskItem _newItem;
		private TaskAssistantTreeViewItemViewModel _newItemVM;
		private bool _fixUISelection;
		private bool _isInUndoRedo;

		/// <summary>
		/// Adds a new task to tasks
		/// </summary>
		/// <param name="newTask"></param>
		/// <param name="file"></param>
		/// <param name="selectedTreeItem"></param>
		/// <param name="projectItems"></param>
		/// <param name="fixUISelection"></param>
		internal NewTaskOperation(TaskAssistantTask newTask, TaskAssistantFile file, 
			TaskAssistantTreeViewItemViewModel selectedTreeItem, List<TaskAssistantTreeViewItem> projectItems, 
			ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks, bool fixUISelection = true)
		{
			_newTask = newTask;
			_file = file;
			_selectedTreeItem = selectedTreeItem;

			_projectItems = projectItems;
			_tasks = Tasks;
			_selectedTaskIndex = -1;
			_selectedProjectIndex = -1;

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
				return OperationsRes.NewTask;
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

		internal TaskAssistantTreeViewItemViewModel PIVM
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
			TaskAssistantTreeViewItem taskGroupItem = null;
			TaskAssistantTreeViewItemViewModel taskGroupItemVM = null;

			if (_file == null)
				return;

			Project project = Project.Current;
			if (project == null)
				return;

			if (_selectedTreeItem != null)
			{
				if (_selectedTreeItem is TaskAssistantGroupProjectItemViewModel)
				{
					// A selected group takes the new task at its end, because _selectedTaskIndex
					// stays -1.
					taskGroupItem = _selectedTreeItem.Model as TaskAssistantGroupItem;
					taskGroupItemVM = _selectedTreeItem;
				}
				else if (_selectedTreeItem != null)
				{
					var selectedItem = _selectedTreeItem.Model as TaskAssistantTaskItem;
					// A selected task inside a group places the new task after it in that group; a
					// top-level task places it after it in the file.
					taskGroupItem = selectedItem?.Parent as TaskAssistantGroupItem;
					taskGroupItemVM = _selectedTreeItem.Parent;
					if (taskGroupItem != null)
					{
						// Positions are computed only on the first run so redo uses the same place
						// even if the tree has changed since.
						if (!init)
							_selectedTaskIndex = taskGroupItem.Children.IndexOf(_selectedTreeItem.Model as TaskAssistantTreeViewItem);
					}
					else
					{
						var taskModel = _selectedTreeItem.Model as TaskAssistantTreeViewItem;
						if (!init)
						{
							// The index in the file's task list and the index in the project items
							// are different, because project items also list groups before tasks.
							_selectedTaskIndex = TaskUtil.Safe(_file.Tasks).ToList().IndexOf(taskModel.Item as TaskAssistantTask);
							_selectedProjectIndex = _projectItems.IndexOf(taskModel);
						}
					}
				}
			}

			// From here on the stored indexes are fixed for every redo.
			init = true;

			//only 1 of these should be null and both cannot be null!
			if (_newItem == null)
				_newItem = new TaskAssistantTaskItem(taskGroupItem as TaskAssistantGroupItem, _newTask);

			if (_newItemVM == null)
				_newItemVM = new TaskAssistantTreeViewItemViewModel(_newItem, taskGroupItemVM, false);

			if (taskGroupItem != null)
			{
				var groupTask = taskGroupItem.Item as TaskAssistantGroup;
				if (groupTask?.Tasks != null)
				{
					if (taskGroupItem.Children != null)
					{
						if (taskGroupItemVM?.Children != null)
						{
							//insert after if possible
							if (_selectedTaskIndex >= 0 && _selectedTaskIndex < groupTask.Tasks.Count)
							{
								// The Contains check stops the same task being added twice when
								// the model already holds it, as when a pasted group brings its
								// tasks along.
								if (!groupTask.Tasks.Contains(_newTask))
									groupTask.Tasks.Insert(_selectedTaskIndex + 1, _newTask);

								taskGroupItem.Children.Insert(_selectedTaskIndex + 1, _newItem);
								taskGroupItemVM.Children.Insert(_selectedTaskIndex + 1, _newItemVM);
								taskGroupItemVM.IsExpanded = true;
							}
							else
							{
								//push to the end
								if (!groupTask.Tasks.Contains(_newTask))
									groupTask.Tasks.Add(_newTask);

								taskGroupItem.Children.Add(_newItem);
								taskGroupItemVM.Children.Add(_newItemVM);
								taskGroupItemVM.IsExpanded = true;
							}
						}
					}
				}
			}
			else if (_file?.Tasks != null && _projectItems != null && _tasks != null)
			{

				//insert into the project value objects
				if (_selectedTaskIndex >= 0)
				{
					if (!_file.Tasks.Contains(_newTask))
						_file.Tasks.Insert(_selectedTaskIndex + 1, _newTask);
				}

				//insert both the view item and the underlying value item
				if (_selectedProjectIndex >= 0)
				{
					_projectItems.Insert(_selectedProjectIndex + 1, _newItem);
					_tasks.Insert(_selectedProjectIndex + 1, _newItemVM);
				}
				else
				{
					if (!_file.Tasks.Contains(_newTask))
						_file.Tasks.Add(_newTask);

					_projectItems.Add(_newItem);
					_tasks.Add(_newItemVM);
				}
			}

			_newItemVM.IsSelected = true;

			_file.IsDirty = true;
			project.SetDirty(true);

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
			TaskAssistantTreeViewItemViewModel parent = null;

			if (_file == null)
				return;

			//undo
			if (_newItemVM != null)
			{
				// The parent view model shows whether the task was placed in a group or at the top
				// level of the file.
				parent = _newItemVM.Parent;
				//task in group
				if (parent != null)
				{
					var ptiModel = parent.Model as TaskAssistantTreeViewItem;
					var parentGroup = ptiModel?.Item as TaskAssistantGroup;
					if (parentGroup?.Tasks != null && ptiModel.Children != null && parent.Children != null)
					{
						parentGroup.Tasks.Remove(_newTask);
						ptiModel.Children.Remove(_newItem);
						parent.Children.Remove(_newItemVM);
						// An emptied group is collapsed.
						if (parent.Children.Count == 0)
							parent.IsExpanded = false;
					}
				}
				else if (_file.Tasks != null && _projectItems != null && _tasks != null)
				{
					//task in file
					_file.Tasks.Remove(_newTask);
					_projectItems.Remove(_newItem);
					_tasks.Remove(_newItemVM);
				}

				// Selection goes back to the item selected when the operation was built.
				await FixUI(_selectedTreeItem);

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
			if (!_fixUISelection)
				return;
			await FixUI(itemToSelect, null, DesignerPanelTypes.General);
		}
	}
}
