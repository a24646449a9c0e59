using ArcGIS.Desktop.Internal.TaskAssistant;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.TaskAssistant
{
  /// <summary>
  /// What a task file holds: its name and guid, and its tasks, the grouped ones first
  /// (as the task document writes them) and then those outside any group.
  /// </summary>
  public sealed class TaskItemInfo
  {
    private readonly List<TaskInfo> _tasks;

    internal TaskItemInfo(TaskAssistantFile taskFile)
    {
      Name = taskFile.Title;
      Guid = TaskUtil.ParseGuid(taskFile.Guid) ?? Guid.Empty;
      _tasks = taskFile.TaskGroups.SelectMany(group => group.Tasks.Select(task => new TaskInfo(task.Name, task.GUID, group.Name)))
                                  .Concat(taskFile.Tasks.Select(task => new TaskInfo(task.Name, task.GUID, "")))
                                  .ToList();
    }

    public string Name { get; }

    public Guid Guid { get; }

    public IEnumerable<TaskInfo> GetTasks()
    {
      return _tasks;
    }
  }
}
