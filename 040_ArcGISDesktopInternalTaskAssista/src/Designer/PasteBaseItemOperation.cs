using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using System;
using System.Linq;
using System.Threading.Tasks;
using static ArcGIS.Desktop.TaskAssistant.TaskAssistantModule;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
	/// <summary>
	/// This class provides uniform handling of the paste new step and new palette operations
	/// </summary>
	internal abstract class PasteBaseItemOperation : BaseOperation
	{
		protected TaskAssistantBaseItem _newBaseItem;
		private TaskAssistantTreeViewItemViewModel _cutItem;
		protected TaskAssistantFile _file;
		protected TaskAssistantTaskViewModel _vm;
		private NewBaseItemOperation op;
		private DeleteStepOperation opRemove;
		private TaskAssistantTreeViewItemViewModel _parentTaskVM;
		protected TaskAssistantTreeViewItemViewModel _parentItemVM;
		private int _currentStepIdx;
		private bool _isInUndoRedo;

		/// <summary>
		/// New base operation
		/// </summary>
		/// <param name="newBaseItem"></param>
		/// <param name="cutTreeItem"></param>
		/// <param name="file"></param>
		/// <param name="vm"></param>
		internal PasteBaseItemOperation(TaskAssistantBaseItem newBaseItem, TaskAssistantTreeViewItemViewModel cutTreeItem, TaskAssistantFile file, TaskAssistantTaskViewModel vm)
		{
			_newBaseItem = newBaseItem;
			_cutItem = cutTreeItem;
			_file = file;
			_vm = vm;

			_parentTaskVM = _vm.CurrentTask;
			_parentItemVM = _parentTaskVM;

			// The index is captured now and reused on undo to choose which item to select.
			_currentStepIdx = _vm.CurrentStepIndex;
			var curStep = _vm.CurrentStepOrPalette;
			// A step pasted while a palette is current goes into that palette at the sub-panel
			// position.
			if (curStep != null && curStep.Model is TaskAssistantPaletteItem && _newBaseItem is TaskAssistantStep)
			{
				_parentItemVM = curStep;
				_currentStepIdx = _vm.SubPanelIndex;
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
		#endregion

		/// <summary>
		/// This operation adds a new step
		/// </summary>
		protected async override Task DoAsync()
		{
			if (op == null)
			{
				if (_newBaseItem is TaskAssistantStep)
					op = new NewStepOperation(_newBaseItem as TaskAssistantStep, _file, _vm, false, false);
				else
					op = new NewPaletteOperation(_newBaseItem as TaskAssistantPalette, _file, _vm, null, false);
			}
			// The copy is added before the cut original is deleted.
			await op.ExecuteDo(); //add it

			//if its a cut item remove it
			if (_cutItem != null)
			{
				// A cut source is deleted as part of this paste, which turns it into a move.
				_cutItem.IsCut = false; //from here on out this is a paste - you cannot paste twice (without a cut again)

				//remove it
				if (opRemove == null)
					opRemove = new DeleteStepOperation(_cutItem, _cutItem.Parent, _file, _vm, false);
				// Both inner operations are built once and rerun on redo so undo reverses the same
				// objects.
				await opRemove.ExecuteDo();
			}

			_file.IsDirty = true;
			Project.Current.SetDirty(true);

			//refresh
			if (_isInUndoRedo)
			{
				var parentTreeItem = _parentItemVM.Model as TaskAssistantTreeViewItem;
				await FixUI(parentTreeItem.Item, _newBaseItem);
			}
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
			//if its a cut item add it back in
			if (opRemove != null)
				await opRemove.ExecuteUndo();

			await op.ExecuteUndo(); //remove it

			var parentTreeItem = _parentItemVM.Model as TaskAssistantTreeViewItem;
			var parentTask = parentTreeItem.Item as TaskAssistantTask;
			var parentPalette = parentTreeItem.Item as TaskAssistantPalette;

			TaskAssistantBaseItem itemToSelect = null;
			if (parentTask != null)
			{
				if (parentTask.Items.Count > 0)
					itemToSelect = parentTask.Items[_currentStepIdx];
			}
			else
			{
				if (parentPalette.Items.Count > 0)
					itemToSelect = parentPalette.Items[_currentStepIdx];
			}

			await FixUI(parentTreeItem.Item, itemToSelect);
		}

		/// <summary>
		/// Common file UI operations for undo/redo
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="baseItem"></param>
		/// <returns></returns>
		private async Task FixUI(TaskAssistantXMLObject parent, TaskAssistantBaseItem baseItem)
		{
			var parentTreeItem = _parentTaskVM.Model as TaskAssistantTreeViewItem;
			var parentTask = parentTreeItem.Item as TaskAssistantTask;
			await FixUI(parentTask, parent, baseItem, DesignerPanelTypes.General);
		}
	}
}
