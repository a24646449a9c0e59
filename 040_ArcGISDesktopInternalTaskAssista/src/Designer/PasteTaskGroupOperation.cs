using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using static ArcGIS.Desktop.TaskAssistant.TaskAssistantModule;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
	/// <summary>
	/// This class adds a new task group from the paste operation
	/// </summary>
	internal class PasteTaskGroupOperation : BaseOperation
	{
		private TaskAssistantGroup _newGroup;
		private TaskAssistantTreeViewItemViewModel _cutItem;
		private TaskAssistantFile _file;
		private TaskAssistantTreeViewItemViewModel _selectedTreeItem;
		private List<TaskAssistantTreeViewItem> _projectItems;
		private ObservableCollection<TaskAssistantTreeViewItemViewModel> _tasks;
		private bool _isInUndoRedo;
		private NewTaskGroupOperation op;
		private List<NewTaskOperation> opChildren;
		private DeleteTaskGroupOperation opRemove;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="newGroup"></param>
		/// <param name="cutTreeItem"></param>
		/// <param name="file"></param>
		/// <param name="selectedTreeItem"></param>
		/// <param name="projectItems"></param>
		/// <param name="Tasks"></param>
		internal PasteTaskGroupOperation(TaskAssistantGroup newGroup, TaskAssistantTreeViewItemViewModel cutTreeItem, 
			TaskAssistantFile file, TaskAssistantTreeViewItemViewModel selectedTreeItem, List<TaskAssistantTreeViewItem> projectItems, 
			ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks)
		{
			_newGroup = newGroup;
			_cutItem = cutTreeItem;
			_file = file;
			_selectedTreeItem = selectedTreeItem;

			_projectItems = projectItems;
			_tasks = Tasks;
		}

		/// <summary>
		/// Operation Name
		/// </summary>
		public override string Name
		{
			get
			{
				return string.Format(OperationsRes.PasteTaskGroup, _newGroup.Name);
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

		/// <summary>
		/// Perform the add 
		/// </summary>
		/// <returns></returns>
		protected async override Task DoAsync()
		{
			if (op == null)
				op = new NewTaskGroupOperation(_newGroup, _file, _selectedTreeItem, _projectItems, _tasks, false);
			await op.ExecuteDo(); //add it

			//add the children
			// we need opChildren to end up with n opeartion elements where n is the number of children
			// of the new group
			if (opChildren == null)
			{
				opChildren = new List<NewTaskOperation>();

				foreach (var item in _newGroup.Tasks)
				{
					// Each task is added under the new group's view model, so it goes to the end
					// of that group.
					var op1 = new NewTaskOperation(item, _file, op.PIVM, _projectItems, _tasks, false);
					opChildren.Add(op1);
				}
			}
			foreach (var item in opChildren)
			{
				await item.ExecuteDo();
			}

			//if its a cut item remove it
			if (_cutItem != null)
			{
				// A cut group is deleted after its copy is added, so the paste acts as a move.
				_cutItem.IsCut = false; //from here on out this is a paste - you cannot paste twice (without a cut again)

				//remove it
				if (opRemove == null)
					opRemove = new DeleteTaskGroupOperation(_cutItem as TaskAssistantGroupProjectItemViewModel, _file, _projectItems, _tasks, false);
				await opRemove.ExecuteDo();
			}

			_file.IsDirty = true;
			Project.Current.SetDirty(true);

			//refresh
			if (_isInUndoRedo)
				await FixUI(_newGroup);
		}

		/// <summary>
		/// This redo is called in the standard path
		/// </summary>
		/// <returns></returns>
		protected override Task RedoAsync()
		{
			_isInUndoRedo = true;
			return DoAsync();
		}

		/// <summary>
		/// This operation undoes the paste of a task group
		/// </summary>
		protected async override Task UndoAsync()
		{
			//if its a cut item add it back in
			if (opRemove != null)
				await opRemove.ExecuteUndo();

			//remove the children
			for (int idx = opChildren.Count - 1; idx >= 0; idx--)
				await opChildren[idx].ExecuteUndo();

			await op.ExecuteUndo(); //remove it

			await FixUI(_selectedTreeItem);
		}

		/// <summary>
		/// Common file UI operations for undo/redo
		/// </summary>
		/// <param name="itemToSelect"></param>
		/// <returns></returns>
		private async Task FixUI(TaskAssistantGroup itemToSelect)
		{
			// The group argument is not used; the new group's view model is selected.
			await FixUI(op.PIVM);
		}

		/// <summary>
		/// FixUI
		/// </summary>
		/// <param name="itemToSelect"></param>
		/// <returns></returns>
		private async Task FixUI(TaskAssistantTreeViewItemViewModel itemToSelect)
		{
			await FixUI(itemToSelect, null, DesignerPanelTypes.General);
		}
	}
}
