/*
 * Adds a new step or palette to a task, or a step to a palette, and keeps three lists in the same
 * order: the model's Items, the parent tree item's Children and the parent view model's Children.
 * The constructor takes the parent and the insertion index from the task view model's current
 * selection. DoAsync inserts the item after that index or appends it, and UndoAsync removes the
 * same objects and selects a neighbour. The tree item and its view model are built once and
 * reused, so a redo after an undo reinserts identical instances. _isInUndoRedo, set by ExecuteDo,
 * ExecuteUndo and RedoAsync, decides whether the view refreshes through the task view model or
 * through FixUI.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static ArcGIS.Desktop.TaskAssistant.TaskAssistantModule;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
	/// <summary>
	/// This class provides uniform handling of the new step and new palette operations
	/// </summary>
	internal abstract class NewBaseItemOperation : BaseOperation
	{
		protected TaskAssistantBaseItem _newBaseItem;
		protected TaskAssistantTreeViewItem _newTreeViewItem;
		protected TaskAssistantTreeViewItemViewModel _newTreeViewItemVM;
		protected TaskAssistantFile _file;
		protected TaskAssistantTaskViewModel _vm;
		/// <summary>
		/// Index of the sibling after which the new item goes, where -1 means append; it comes from
		/// CurrentStepIndex, or from SubPanelIndex when the parent is a palette.
		/// </summary>
		protected int _currentIndex;
		protected bool _fixUISelection;
		/// <summary>
		/// _isInUndoRedo makes Refresh use FixUI instead of the task view model; while _moreWork is
		/// true, DoAsync skips refreshing altogether.
		/// </summary>
		protected bool _isInUndoRedo, _moreWork;
		/// <summary>
		/// _parentTaskVM is always the current task; _parentItemVM is either that task or, for a
		/// palette step, the palette that receives the step.
		/// </summary>
		protected TaskAssistantTreeViewItemViewModel _parentTaskVM, _parentItemVM;

		/// <summary>
		/// Should IsPaletteStep be true
		/// </summary>
		protected bool _isPaletteStep;

		/// <summary>
		/// New base operation
		/// </summary>
		/// <param name="newBaseItem"></param>
		/// <param name="file"></param>
		/// <param name="vm"></param>
		/// <param name="fixUISelection"></param>
		internal NewBaseItemOperation(TaskAssistantBaseItem newBaseItem, TaskAssistantFile file, TaskAssistantTaskViewModel vm, bool fixUISelection, bool isPaletteStep)
		{
			_newBaseItem = newBaseItem;
			_file = file;
			_vm = vm;
			_fixUISelection = fixUISelection;

			_parentTaskVM = _vm.CurrentTask;
			_parentItemVM = _parentTaskVM;
			_currentIndex = _vm.CurrentStepIndex;
			var curStep = _vm.CurrentStepOrPalette;
			// Only a step created with isPaletteStep can be redirected into a palette, and this
			// happens whether the palette itself or a step inside it is current.
			if (curStep != null && _newBaseItem is TaskAssistantStep && isPaletteStep)
			{
				if (curStep.Model is TaskAssistantPaletteItem)
				{
					_parentItemVM = curStep;
					_currentIndex = _vm.SubPanelIndex;
				}
				else if (curStep.Model is TaskAssistantStepItem)
				{
					if (curStep.Parent != null && curStep.Parent.Model is TaskAssistantPaletteItem)
					{
						_parentItemVM = curStep.Parent;
						_currentIndex = _vm.SubPanelIndex;
					}
				}
			}
		}

		/// <summary>
		/// Provide a category name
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
			// False makes Refresh move to the new item through the task view model rather than
			// FixUI.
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

		/// <summary>
		/// Need to know this to properly unselect it when undone before paste children operations
		/// </summary>
		internal TaskAssistantTreeViewItemViewModel ParentItemVM
		{
			get
			{
				// Returns the new item's view model, not its parent; it is null until DoAsync has
				// run once.
				return _newTreeViewItemVM;
			}
		}
		#endregion

		/// <summary>
		/// This operation adds a new step
		/// </summary>
		protected async override Task DoAsync()
		{
			var parentTreeItem = _parentItemVM.Model as TaskAssistantTreeViewItem;
			var parentTask = parentTreeItem.Item as TaskAssistantTask;
			var parentPalette = parentTreeItem.Item as TaskAssistantPalette;
			if (_newBaseItem is TaskAssistantStep)
			{
				// Built only on the first run, so redo reinserts the same instances that UndoAsync
				// removes by reference.
				if (_newTreeViewItem == null)
					_newTreeViewItem = new TaskAssistantStepItem(parentTreeItem, _newBaseItem as TaskAssistantStep);
			}
			else
			{
				if (_newTreeViewItem == null)
					_newTreeViewItem = new TaskAssistantPaletteItem(parentTreeItem as TaskAssistantTaskItem, _newBaseItem as TaskAssistantPalette);
			}

			if (_newTreeViewItemVM == null)
				_newTreeViewItemVM = new TaskAssistantTreeViewItemViewModel(_newTreeViewItem, _parentItemVM, false);

			int newIndex = -1;
			// Appends when nothing is current or the current item is last, otherwise inserts right
			// after it. With three children, index 1 inserts at 2 and index 2 appends at 3.
			if (_currentIndex == -1 || _currentIndex >= parentTreeItem.Children.Count - 1)
			{
				if (parentTask != null)
				{
					parentTask.Items.Add(_newBaseItem);
					newIndex = parentTask.Items.Count - 1;
				}
				else
				{
					// A parent that is not a task is treated as a palette, which holds only steps.
					parentPalette.Items.Add(_newBaseItem as TaskAssistantStep);
					newIndex = parentPalette.Items.Count - 1;
				}

				parentTreeItem.Children.Add(_newTreeViewItem);
				_parentItemVM.Children.Add(_newTreeViewItemVM);
				_parentItemVM.IsExpanded = true;
			}
			else
			{
				if (parentTask != null)
				{
					// The model list and both children lists take the same index, so all three
					// must share order.
					parentTask.Items.Insert(_currentIndex + 1, _newBaseItem);
				}
				else
				{
					parentPalette.Items.Insert(_currentIndex + 1, _newBaseItem as TaskAssistantStep);
				}

				parentTreeItem.Children.Insert(_currentIndex + 1, _newTreeViewItem);
				_parentItemVM.Children.Insert(_currentIndex + 1, _newTreeViewItemVM);
				_parentItemVM.IsExpanded = true;

				newIndex = _currentIndex + 1;
			}

			_file.IsDirty = true;
			Project.Current.SetDirty(true);

			// newIndex is the new item's position in the parent's Items, which Refresh uses to
			// move the selection.
			if (!_moreWork)
				await Refresh(parentTreeItem.Item, _newBaseItem, parentTask, newIndex);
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
		/// This operation undoes a new step
		/// </summary>
		protected async override Task UndoAsync()
		{
			var parentTreeItem = _parentItemVM.Model as TaskAssistantTreeViewItem;
			var parentTask = parentTreeItem.Item as TaskAssistantTask;
			var parentPalette = parentTreeItem.Item as TaskAssistantPalette;

			//remove the child
			int index = _parentItemVM.Children.IndexOf(_newTreeViewItemVM);
			// index is read from the view model's children before removal and reused on the
			// model's Items, which relies on both lists sharing order.
			if (parentTask != null)
			{
				parentTask.Items.RemoveAt(index);
			}
			else if (parentPalette != null)
			{
				parentPalette.Items.RemoveAt(index);
			}
			parentTreeItem.Children.Remove(_newTreeViewItem);
			_parentItemVM.Children.Remove(_newTreeViewItemVM);
			if (_parentItemVM.Children.Count == 0)
				_parentItemVM.IsExpanded = false;

			//select the sibling
			index--;
			if (index < 0)
				index = 0;

			TaskAssistantBaseItem itemToSelect = null;
			if (parentTask != null)
			{
				if (parentTask.Items.Count > 0)
					itemToSelect = parentTask.Items[index];
			}
			else if (parentPalette != null)
			{
				if (parentPalette.Items.Count > 0)
					itemToSelect = parentPalette.Items[index];

			}

			await FixUI(parentTreeItem.Item, itemToSelect);
		}

		/// <summary>
		/// Call common refresh in vm
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="baseItem"></param>
		/// <param name="parentTask"></param>
		/// <param name="newIndex"></param>
		/// <returns></returns>
		protected async Task Refresh(TaskAssistantXMLObject parent, TaskAssistantBaseItem baseItem, TaskAssistantTask parentTask, int newIndex)
		{
			if (_isInUndoRedo)
				await FixUI(parent, _newBaseItem);
			else
			{
				if (_vm != null)
				{
					// A task parent is refreshed by step index; a palette parent also passes the
					// palette's position among the task's children.
					if (parentTask != null)
						await _vm.RefreshAndMoveToStep(newIndex);
					else
					{
						var pidx = _parentTaskVM.Children.IndexOf(_parentItemVM);
						await _vm.RefreshAndMoveToPaletteStep(pidx, newIndex, true);
					}
				}
			}
		}

		/// <summary>
		/// Common file UI operations for undo/redo
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="baseItem"></param>
		/// <returns></returns>
		private async Task FixUI(TaskAssistantXMLObject parent, TaskAssistantBaseItem baseItem)
		{
			// When this is off, undo and redo change the lists without touching the designer
			// selection.
			if (!_fixUISelection)
				return;

			// The base FixUI always receives the owning task, even when the parent is a palette.
			var parentTreeItem = _parentTaskVM.Model as TaskAssistantTreeViewItem;
			var parentTask = parentTreeItem.Item as TaskAssistantTask;
			await FixUI(parentTask, parent, baseItem, DesignerPanelTypes.General);
		}
	}
}
