using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// A task file: its metadata from the Config.xml document (null when the task document came
  /// from the project) and its groups and tasks, in document order, from the task document.
  /// </summary>
  internal partial class TaskAssistantFile : TaskAssistantXMLObject
  {
    private const string TaskDocumentName = "tasks";

    private ObservableCollectionEx<TaskAssistantTask> _tasks;
    private ObservableCollectionEx<TaskAssistantGroup> _taskGroups;

    internal TaskAssistantFile(XDocument configXDoc, XDocument taskXDoc)
    {
      if (configXDoc?.Root != null)
      {
        // Read under the names that TaskFileHelper writes, in the root's default namespace.
        XNamespace ns = configXDoc.Root.GetDefaultNamespace();
        Guid = ReadString(configXDoc.Root, ns, "TaskID");
        Title = ReadString(configXDoc.Root, ns, "Name");
        Author = ReadString(configXDoc.Root, ns, "Author");
        Description = ReadString(configXDoc.Root, ns, "Description");
        ArcGISVersion = ReadString(configXDoc.Root, ns, "ArcgisVersion");
        TaskFileVersion = ReadString(configXDoc.Root, ns, "taskFileVersion");
      }
      XElement root = taskXDoc?.Root;
      _tasks = new ObservableCollectionEx<TaskAssistantTask>(root == null ? Enumerable.Empty<TaskAssistantTask>() : root.Elements("task").Select(task => new TaskAssistantTask(task)));
      _taskGroups = new ObservableCollectionEx<TaskAssistantGroup>(root == null ? Enumerable.Empty<TaskAssistantGroup>() : root.Elements("group").Select(group => new TaskAssistantGroup(group)));
    }

    public string Guid { get; set; } = "";
    public string Title { get; set; } = "";
    public string Author { get; set; } = "";
    public string Description { get; set; } = "";
    public string ArcGISVersion { get; set; } = "";
    public string TaskFileVersion { get; set; } = "";

    /// <summary>The version of the file's format, from its Config.xml (the ArcGIS version is the program's).</summary>
    internal string InternalTaskFileVersion => TaskFileVersion;

    public ObservableCollectionEx<TaskAssistantTask> Tasks => _tasks;

    public ObservableCollectionEx<TaskAssistantGroup> TaskGroups => _taskGroups;

    /// <summary>Set when the designer changes the file; it then needs saving.</summary>
    internal bool IsDirty { get; set; }

    internal void MoveTask(int index, int newIndex, bool doDec) => _tasks.Move(index, newIndex, doDec);

    internal void MoveGroup(int index, int newIndex, bool doDec) => _taskGroups.Move(index, newIndex, doDec);

    /// <summary>
    /// The task document: groups first, then the tasks outside any group.
    /// </summary>
    internal XDocument AsXDocument()
    {
      return new XDocument(new XElement(TaskDocumentName,
                                        TaskGroups.ToList().Select(group => group.AsXElement()),
                                        Tasks.ToList().Select(task => task.AsXElement())));
    }
  }
}
