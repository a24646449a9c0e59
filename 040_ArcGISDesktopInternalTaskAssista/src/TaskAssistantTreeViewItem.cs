using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// Tree node of the task assistant: a group, task, palette or step of a task file, with its parent node and child nodes.
  /// </summary>
  internal abstract class TaskAssistantTreeViewItem
  {
    public TaskAssistantTreeViewItem Parent { get; protected set; }
    public TaskAssistantXMLObject Item { get; protected set; }
    public abstract string Name { get; }
    public abstract string Description { get; }
    public abstract bool IsContainer { get; }
    public abstract ObservableCollection<TaskAssistantTreeViewItem> Children { get; }

    /// <summary>Moves the child at index to newIndex, as TaskAssistantTreeViewItemViewModel.SwapChildren does.</summary>
    internal void SwapChildren(int index, int newIndex, bool doDec)
    {
      TaskAssistantTreeViewItem child = Children[index];
      Children.RemoveAt(index);
      if (newIndex > index + 1 && doDec)
        newIndex -= 1;
      if (newIndex <= Children.Count - 1)
        Children.Insert(newIndex, child);
      else
        Children.Add(child);
    }

    internal void InsertChild(int index, TaskAssistantTreeViewItem child)
    {
      child.Parent = this;
      Children.Insert(index, child);
    }

    internal void MakeOrphan()
    {
      Parent = null;
    }
  }

  /// <summary>Tree node for a step of a task or palette; a step has no children.</summary>
  internal class TaskAssistantStepItem : TaskAssistantTreeViewItem
  {
    private readonly ObservableCollection<TaskAssistantTreeViewItem> _children = new ObservableCollection<TaskAssistantTreeViewItem>();
    public TaskAssistantStepItem(TaskAssistantTreeViewItem parent, TaskAssistantStep step)
    {
      Parent = parent;
      Item = step;
    }
    public override string Name => StepItem.Name;
    public override string Description => StepItem.UpperDescription;
    public override bool IsContainer => false;
    public override ObservableCollection<TaskAssistantTreeViewItem> Children => _children;
    public TaskAssistantStep StepItem => Item as TaskAssistantStep;
  }
}
