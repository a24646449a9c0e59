/*
 * Pastes an item described by an ItemInfoValue into a parent container as an undoable operation.
 * Both constructors keep the target only if it implements IProjectItemAddRemove; otherwise _parent
 * stays null and every step does nothing. Do and Redo ask PreviewAddChildAsync for the value to
 * add, stop if it returns null, then add it and keep the created Item in _newChild. Undo removes
 * that Item. After each change, a refresh of the item's folder is started without being awaited.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core.Operations
{
	class PasteProjectItemOperation : Operation
	{
		private ItemInfoValue _child;
		private IProjectItemAddRemove _parent = null;
		/// <summary>
		/// Set by each Do or Redo, so Undo removes whatever was added most recently.
		/// </summary>
		private Item _newChild;

		public PasteProjectItemOperation(ItemInfoValue child, IProjectItemContainer container)
		{
			_child = child;
			_parent = container as IProjectItemAddRemove;
		}

		public PasteProjectItemOperation(ItemInfoValue child, Item parent)
		{
			_child = child;
			_parent = parent as IProjectItemAddRemove;
		}

		public override string Name
		{
			get
			{
				return String.Format(OperationsResources.ProjectItemOperationName_Paste, _child.name);
			}
		}

		public override string Category
		{
			get
			{
				return OperationsResources.ProjectItemOperationCategory;
			}
		}

		protected internal override Task DoAsync()
		{
			return QueuedTask.Run(async () =>
			  {
				  await InternalDoAsync();
			  });
		}

		protected internal override Task RedoAsync()
		{
			return QueuedTask.Run(async () =>
			  {
				  await InternalDoAsync();
			  });
		}

		protected internal override Task UndoAsync()
		{
			return QueuedTask.Run(async () =>
			  {
				  await InternalUndoAsync();
			  });
		}

		private async Task InternalUndoAsync()
		{
			if (_parent == null)
				return;
			
			await _parent.RemoveChildAsync(_newChild);
            // The refresh is not awaited, so undo completes before the folder view is updated.
            Util.NonAwaitCall(() => ProjectOperationHelpers.GlobalRefresh(_newChild));
		}

		private async Task InternalDoAsync()
		{
			if (_parent == null)
				return;

			// A null preview result ends the paste with nothing added and _newChild unchanged.
			var newChild = await _parent.PreviewAddChildAsync(_child);
			if (newChild == null)
				return;

			// The previewed value is passed first and the copied source second; the returned Item
			// is kept for undo.
			_newChild = await _parent.AddChildAsync(newChild.Value, _child);
			Util.NonAwaitCall(() => ProjectOperationHelpers.GlobalRefresh(_newChild));
		}

	}
}
