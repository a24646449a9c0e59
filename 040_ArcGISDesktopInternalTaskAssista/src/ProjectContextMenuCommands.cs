/*
 * Project context-menu buttons for task files: create a new file, import one, open the selected
 * item, and edit it. The shared base reports whether exactly one task project item is selected,
 * which gates enabling of the open and edit commands. It also forwards Queue and Await to an
 * Awaitable field.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
	#region Project Commands

	internal abstract class ProjectContextMenuCommand : Button
	{
		protected bool IsSingleTaskProjectItemSelected
		{
			get
			{
				var items = TaskAssistantModule.InternalCoreModule.GetContextMenuProjectItems<TaskProjectItem>();
				// Zero or several selected task items both give false.
				return (items != null && items.Count() == 1);
			}
		}

		protected Awaitable _awaitable;

		internal void Queue(Task t)
		{
			_awaitable.Queue(t);
		}

		internal Task Await()
		{
			return _awaitable.Await();
		}
	}

	internal class CreateNewTaskFileContextCommand : ProjectContextMenuCommand
	{
		protected override async void OnClick()
		{
			await TaskAssistantModule.Current.NewTaskFile();
		}
	}

	internal class ImportTaskFileContextCommand : ProjectContextMenuCommand
	{
		protected override async void OnClick()
		{
			// No file is picked here; an empty path is handed to the module's import.
			await TaskAssistantModule.Current.ImportTaskFile("", true);
		}
	}

	internal class OpenTaskFileContextCommand : ProjectContextMenuCommand
	{
		protected override void OnClick()
		{
			var item = TaskAssistantModule.InternalCoreModule.GetContextMenuProjectItem();
			// Nothing happens when no context-menu item is available.
			if(item != null)
				((IItemInternal)item).OpenView();
		}

		protected override void OnUpdate()
		{
			if(!IsSingleTaskProjectItemSelected)
			{
				Enabled = false;
				return;
			}
			Enabled = true;
		}
	}

	internal class EditTaskFileContextCommand : ProjectContextMenuCommand
	{
		protected override async void OnClick()
		{
			var item = TaskAssistantModule.InternalCoreModule.GetContextMenuProjectItem();
			if(item is TaskProjectItem tpi)
				await tpi.EditView();
		}

		protected override void OnUpdate()
		{
			if(!IsSingleTaskProjectItemSelected)
			{
				Enabled = false;
				return;
			}

			var item = TaskAssistantModule.InternalCoreModule.GetContextMenuProjectItem();
			if(item is TaskProjectItem tpi)
			{
				var guid = tpi.TaskItemGuid;
				// An item without a GUID skips the designer check and stays enabled.
				if(guid != Guid.Empty)
				{
					var tam = TaskAssistantModule.Current.GetTaskAssistantViewModel().TaskAssistantModel;
					// Edit is disabled only when the designer is enabled and its current task
					// file's GUID parses to this item's GUID.
					if(TaskAssistantModule.Current.GetTaskAssistantViewModel().IsDesignerEnabled &&
							tam != null && tam.CurrentTaskFile != null && TaskUtil.ParseGuid(tam.CurrentTaskFile.Guid) == guid)
					{
						Enabled = false;
						return;
					}
				}
			}
			Enabled = true;
		}
	}
	#endregion
}
