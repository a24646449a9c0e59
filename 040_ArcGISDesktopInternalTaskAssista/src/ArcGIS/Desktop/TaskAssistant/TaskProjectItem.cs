using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.TaskAssistant;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.TaskAssistant
{
  /// <summary>
  /// A task item: one of the project's (its path is the task item's id, which the engine's task service queries)
  /// or a task file outside the project (its path is the file's).
  /// </summary>
  public sealed class TaskProjectItem : Item, IProjectItem
  {
    public TaskProjectItem(ItemInfoValue iiv) : base(iiv) { }

    public ProjectItemInfo GetInfo() => new ProjectItemInfo { Name = Name, Type = Type, Path = Path, Data = string.Empty };

    public void OnAddToProject() { }

    public void OnRemoveFromProject() { }

    /// <summary>The task item's id; empty for a task file outside the project.</summary>
    public System.Guid TaskItemGuid => TaskUtil.ParseGuid(Path) ?? System.Guid.Empty;

    /// <summary>Whether the item is one of the project's task items.</summary>
    internal bool IsProjectTaskFile() => TaskItemGuid != System.Guid.Empty;

    /// <summary>Imports the task file into the project and shows it in the task assistant's pane.</summary>
    internal Task ImportTaskFile() => TaskAssistantModule.Current.ImportTaskFile(Path, true);

    /// <summary>Opens the item in the task assistant's pane with the designer on.</summary>
    internal async Task EditView()
    {
      if (IsProjectTaskFile())
        await TaskAssistantFactory.Instance.OpenTaskItemAsync(TaskItemGuid);
      else
        await TaskAssistantFactory.Instance.OpenTaskFileAsync(Path);
      TaskAssistantModule.Current.GetTaskAssistantViewModel().IsDesignerEnabled = true;
    }

    /// <summary>What the item holds: its name and id, and its tasks.</summary>
    public async Task<TaskItemInfo> GetTaskItemInfoAsync()
    {
      if (!IsProjectTaskFile())
        return await TaskAssistantFactory.Instance.GetTaskItemInfoAsync(Path);
      var read = await TaskFileUtils.ReadTaskFileFromProject(Path);
      if (!read.Item1)
        throw new Exceptions.OpenTaskException(read.Item3);
      read.Item2.Guid = Path;
      return new TaskItemInfo(read.Item2);
    }

    /// <summary>Opens the item in the task assistant's pane.</summary>
    protected override void OnOpenView()
    {
      if (IsProjectTaskFile())
        _ = TaskAssistantFactory.Instance.OpenTaskItemAsync(TaskItemGuid);
      else
        _ = TaskAssistantFactory.Instance.OpenTaskFileAsync(Path);
    }
  }

  /// <summary>
  /// The project's container of task items (its key "Task"). The core makes it from the configuration's project containers.
  /// </summary>
  public sealed class TaskContainer : ProjectItemContainer<TaskProjectItem>
  {
    internal const string ContainerType = "Task";

    internal TaskContainer() : base(ContainerType) { }

    /// <summary>Makes the task item of the path and adds it to the container.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      Item item = CreateItemPrototype(name, path, containerType, data);
      if (item is TaskProjectItem taskItem)
        Add(taskItem);
      return item;
    }

    /// <summary>The task item of the name and path; it is not added.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      var item = new TaskProjectItem(new ItemInfoValue { name = name, catalogPath = path });
      ((IItemInternal)item).PropertiesXml = data;
      return item;
    }
  }
}

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  using ArcGIS.Desktop.Core;
  using ArcGIS.Desktop.TaskAssistant;

  /// <summary>The project's task container.</summary>
  public static class TaskProjectItemContainerExtensions
  {
    /// <summary>The task items of the project; null when there is no project or it has no task container.</summary>
    public static TaskContainer GetTasks(this Project project) =>
      (project as IInternalProject)?.GetProjectItemContainer(TaskContainer.ContainerType) as TaskContainer;
  }
}
