/*
 * Reads a group's name, description, guid and tasks from an XML element and writes them back as a
 * "group" element whose guid, name and description are attributes and whose tasks are child
 * elements. Name and Description raise change notifications through SetProperty, and GetProperty
 * exposes them by reflection for the two group item properties.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// A named group of tasks, round-tripped through the "group" XML element.
  /// </summary>
  internal class TaskAssistantGroup : TaskAssistantXMLObject
  {
    private string _name = "";
    private string _description = "";
    private Guid _guid;
    private ObservableCollectionEx<TaskAssistantTask> _tasks = new ObservableCollectionEx<TaskAssistantTask>();

    internal TaskAssistantGroup(XElement p)
    {
      _name = ReadString(p, "name");
      _description = ReadString(p, "description");
      // A null from ParseGuid gets a new guid, so every group has one from construction on; GUID
      // has no setter.
      _guid = TaskUtil.ParseGuid(ReadString(p, "guid")) ?? TaskUtil.NewGuid;
      // Only direct "task" children are read, in document order.
      _tasks = new ObservableCollectionEx<TaskAssistantTask>(p.Elements("task").Select(task => new TaskAssistantTask(task)));
    }

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, "Name"); }
    }

    public string Description
    {
      get { return _description; }
      set { SetProperty(ref _description, value, "Description"); }
    }

    public Guid GUID => _guid;

    public ObservableCollectionEx<TaskAssistantTask> Tasks => _tasks;

    internal void MoveTask(int index, int newIndex, bool doDec) => _tasks.Move(index, newIndex, doDec);

    public XElement AsXElement()
    {
      // ToList snapshots the tasks before their elements are built.
      return new XElement("group", new XAttribute("name", Name),
                                   new XAttribute("guid", GUID),
                                   new XAttribute("description", Description),
                                   Tasks.ToList().Select(task => task.AsXElement()));
    }

    /// <summary>
    /// The lookup is by property name, so renaming Name or Description makes it return null.
    /// </summary>
    internal override PropertyInfo GetProperty(ItemProperty prop)
    {
      if (prop == ItemProperty.TaskGroupName)
        return GetType().GetProperty("Name");
      if (prop == ItemProperty.TaskGroupDesc)
        return GetType().GetProperty("Description");
      return null;
    }
  }
}
