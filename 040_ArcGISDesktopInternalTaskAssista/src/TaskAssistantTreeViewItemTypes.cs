/*
 * Wraps task assistant model objects (palettes, tasks and groups) as tree view nodes, each storing
 * its parent node and model object and exposing a name, a description, a container flag and a
 * child list. A palette node builds its step children once, in its constructor. Task and group
 * nodes start with empty child collections that other code fills. Two view-model wrappers sit over
 * these nodes, and the group one refuses certain drops.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
	internal class TaskAssistantPaletteItem : TaskAssistantTreeViewItem
	{
		private ObservableCollection<TaskAssistantTreeViewItem> _children;
		public TaskAssistantPaletteItem(TaskAssistantTaskItem parent, TaskAssistantPalette palette)
		{
			Parent = parent;
			Item = palette;

			// Null steps are skipped, and each step node gets this palette node as its parent. The
			// collection is filled once here, so later changes to palette.Items do not reach it.
			_children = new ObservableCollection<TaskAssistantTreeViewItem>(
				palette.Items.Where(step => step != null).Select(step => new TaskAssistantStepItem(this, step)));
		}
		public override string Name
		{
			get { return PaletteItem.Name; }
		}
		public override string Description
		{
			// Palettes always report an empty description.
			get { return ""; }
		}
		public override bool IsContainer
		{
			get { return true; }
		}
		public override System.Collections.ObjectModel.ObservableCollection<TaskAssistantTreeViewItem> Children
		{
			get { return _children; }
		}
		public TaskAssistantPalette PaletteItem
		{
			// The as cast yields null if Item holds something other than a palette.
			get { return Item as TaskAssistantPalette; }
		}
	}
	internal class TaskAssistantTaskItem : TaskAssistantTreeViewItem
	{
		private ObservableCollection<TaskAssistantTreeViewItem> _children = new ObservableCollection<TaskAssistantTreeViewItem>();
		public TaskAssistantTaskItem(TaskAssistantGroupItem parent, TaskAssistantTask task)
		{
			Parent = parent;
			Item = task;
		}
		public override string Name
		{
			get { return TaskItem.Name; }
		}
		public override string Description
		{
			get { return TaskItem.Description; }
		}
		public override bool IsContainer
		{
			// Tasks are leaves, yet still return an empty, mutable child collection.
			get { return false; }
		}
		public override System.Collections.ObjectModel.ObservableCollection<TaskAssistantTreeViewItem> Children
		{
			get { return _children; }
		}
		public Guid GUID
		{
			get { return TaskItem.GUID; }
		}
		public TaskAssistantTask TaskItem
		{
			get { return Item as TaskAssistantTask; }
		}
	}
	internal class TaskAssistantGroupItem : TaskAssistantTreeViewItem
	{
		private ObservableCollection<TaskAssistantTreeViewItem> _children = new ObservableCollection<TaskAssistantTreeViewItem>();
		/// <summary>
		/// Groups nest, because the parent is another group node.
		/// </summary>
		public TaskAssistantGroupItem(TaskAssistantGroupItem parent, TaskAssistantGroup group)
		{
			Parent = parent;
			Item = group;
		}
		public override string Name
		{
			get { return (Item as TaskAssistantGroup).Name; }
		}
		public override string Description
		{
			get { return (Item as TaskAssistantGroup).Description; }
		}
		public override bool IsContainer
		{
			get { return true; }
		}
		public override System.Collections.ObjectModel.ObservableCollection<TaskAssistantTreeViewItem> Children
		{
			get { return _children; }
		}
	}
	internal class TaskAssistantGroupProjectItemViewModel : TaskAssistantTreeViewItemViewModel
	{
		public TaskAssistantGroupProjectItemViewModel(TaskAssistantTreeViewItem projectItem) :
			base(projectItem) { }

		public override bool CanDropAtIndex(IList draggedObjects, int index)
		{
			// Only the first dragged object is checked, so the list must hold at least one item. A
			// group dragged onto a group is rejected, and every other case goes to the base rule.
			if (draggedObjects[0] is TaskAssistantGroupProjectItemViewModel)
				return false;

			return base.CanDropAtIndex(draggedObjects, index);
		}
	}
	internal class TaskAssistantTaskProjectItemViewModel : TaskAssistantTreeViewItemViewModel
	{
		public TaskAssistantTaskProjectItemViewModel(TaskAssistantTreeViewItem projectItem) :
			base(projectItem) { }
	}
}
