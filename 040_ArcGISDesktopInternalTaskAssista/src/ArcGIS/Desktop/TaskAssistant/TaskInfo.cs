using System;

namespace ArcGIS.Desktop.TaskAssistant
{
  /// <summary>
  /// A task of a task item: its name, its guid and the name of the group it stands in
  /// (empty for a task outside any group).
  /// </summary>
  public sealed class TaskInfo
  {
    internal TaskInfo(string name, Guid guid, string groupPath)
    {
      Name = name;
      Guid = guid;
      GroupPath = groupPath;
    }

    public string Name { get; }

    public Guid Guid { get; }

    public string GroupPath { get; }
  }
}
