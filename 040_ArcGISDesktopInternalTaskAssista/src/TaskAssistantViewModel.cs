using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The task assistant's dock pane: the tree of the task file's groups and tasks, the task being shown, and the
  /// undo stack of the designer's operations.
  /// </summary>
  internal partial class TaskAssistantViewModel : DockPane
  {
    internal const string DockPaneID = "esri_taskassistant_TaskAssistantViewModel";
    private OperationManager _operationManager;

    /// <summary>The undo stack of the designer's operations, made when first used.</summary>
    public override OperationManager OperationManager => _operationManager ??= new OperationManager();

    internal TaskAssistant TaskAssistantModel { get; } = new TaskAssistant();

    /// <summary>The tree nodes of the file's groups and tasks.</summary>
    internal List<TaskAssistantTreeViewItem> ProjectItems { get; } = new List<TaskAssistantTreeViewItem>();

    /// <summary>The view models of the top nodes of the tree.</summary>
    public ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks { get; } = new ObservableCollection<TaskAssistantTreeViewItemViewModel>();

    internal TaskAssistantTaskViewModel TaskViewModel { get; } = new TaskAssistantTaskViewModel();

    /// <summary>The task's view shown in the pane in place of the tree once a task is opened; none before.</summary>
    internal HostDialog Control => TaskViewModel.CurrentTask != null ? TaskViewModel : null;

    internal bool HasControl => Control != null;

    /// <summary>The selected node of the tree (a group, or a task at any depth), or none.</summary>
    internal TaskAssistantTreeViewItemViewModel SelectedTreeItem => FindSelected(Tasks);

    private ValidateResultsViewModel _validateResultsVM;
    internal ValidateResultsViewModel ValidateResultsVM => _validateResultsVM ??= new ValidateResultsViewModel(this);

    private bool _isDesignerEnabled;
    public bool IsDesignerEnabled
    {
      get { return _isDesignerEnabled; }
      set { SetProperty(ref _isDesignerEnabled, value, () => IsDesignerEnabled); }
    }

    private bool _isTaskFileHighlighted;
    /// <summary>Set when a new task or group is added at the file's top level, cleared when a node is selected.</summary>
    public bool IsTaskFileHighlighted
    {
      get { return _isTaskFileHighlighted; }
      set { SetProperty(ref _isTaskFileHighlighted, value, () => IsTaskFileHighlighted); }
    }

    /// <summary>
    /// Reads a task file and shows its groups and tasks (activating the pane when show is set); the file's task id.
    /// </summary>
    internal Task<System.Guid> LoadTaskFile(string taskFile, bool show)
    {
      var helper = new TaskFileHelper(taskFile);
      if (!helper.ReadLocalTaskFile())
        throw new ArcGIS.Desktop.TaskAssistant.Exceptions.OpenTaskException(helper.ErrorMessage);
      var file = new TaskAssistantFile(helper.ConfigXDocument, helper.TaskXDocument);
      TaskAssistantModel.AddTaskFile(file, null);
      ShowTaskFile(file, show);
      System.Guid.TryParse(file.Guid, out System.Guid guid);
      return Task.FromResult(guid);
    }

    /// <summary>Makes the file the pane's one and shows its groups and tasks (activating the pane when show is set).</summary>
    private void ShowTaskFile(TaskAssistantFile file, bool show)
    {
      TaskAssistantModel.CurrentTaskFile = file;
      TaskViewModel.CurrentTask = null;
      NotifyPropertyChanged("Control");
      ProjectItems.Clear();
      Tasks.Clear();
      foreach (var group in file.TaskGroups)
      {
        var groupItem = new TaskAssistantGroupItem(null, group);
        foreach (var task in group.Tasks)
          groupItem.Children.Add(new TaskAssistantTaskItem(groupItem, task));
        ProjectItems.Add(groupItem);
        Tasks.Add(new TaskAssistantGroupProjectItemViewModel(groupItem));
      }
      foreach (var task in file.Tasks)
      {
        var taskItem = new TaskAssistantTaskItem(null, task);
        ProjectItems.Add(taskItem);
        Tasks.Add(new TaskAssistantTaskProjectItemViewModel(taskItem));
      }
      if (show)
        Activate();
    }

    private bool _isLocked;
    /// <summary>Set while a task file is being closed: the pane then takes no drops and no edits.</summary>
    public bool IsLocked
    {
      get { return _isLocked; }
      set { SetProperty(ref _isLocked, value, () => IsLocked); }
    }

    /// <summary>
    /// Opens a local or online task file: a file of the project with the same task id is shown again, else the
    /// file is added to the project's files; the file's task id.
    /// </summary>
    internal async Task<System.Guid> OpenTask(string taskFile, bool show)
    {
      var read = await TaskFileUtils.ReadLocalOrOnlineTaskFile(taskFile);
      if (!read.Item1 || read.Item2 == null)
        throw new ArcGIS.Desktop.TaskAssistant.Exceptions.OpenTaskException(string.IsNullOrEmpty(read.Item4)
          ? string.Format(TaskAssistantViewRes.OpenTaskFileError_FileError, taskFile) : read.Item4);
      System.Guid guid = TaskUtil.ParseGuid(read.Item2.Guid) ?? System.Guid.Empty;
      var file = TaskAssistantModel.GetTaskFileFromProject(guid);
      if (file == null)
      {
        file = read.Item2;
        TaskAssistantModel.AddTaskFile(file, read.Item3);
      }
      ShowTaskFile(file, show);
      return guid;
    }

    /// <summary>Shows the project's task item (read from the project the first time); the task item's id.</summary>
    internal async Task<System.Guid> OpenTaskItem(System.Guid taskItemGuid, bool show)
    {
      var file = TaskAssistantModel.GetTaskFileFromProject(taskItemGuid);
      if (file == null)
      {
        var read = await TaskFileUtils.ReadTaskFileFromProject(taskItemGuid.ToString("B"));
        if (!read.Item1)
          throw new ArcGIS.Desktop.TaskAssistant.Exceptions.OpenTaskException(string.IsNullOrEmpty(read.Item3)
            ? TaskAssistantViewRes.OpenTaskFileError_NoTaskItem : read.Item3);
        file = read.Item2;
        // The project's xml holds only the task document: the file takes the item's id.
        if (string.IsNullOrEmpty(file.Guid))
          file.Guid = taskItemGuid.ToString("B");
        TaskAssistantModel.AddTaskFile(file, null);
      }
      ShowTaskFile(file, show);
      return taskItemGuid;
    }

    /// <summary>Shows the steps of the shown file's task with the given id; nothing when the file has none.</summary>
    internal Task ShowTaskSteps(System.Guid taskGuid)
    {
      var task = ProjectItems.SelectMany(item => item is TaskAssistantGroupItem ? item.Children : new[] { item }.AsEnumerable())
                             .OfType<TaskAssistantTaskItem>().FirstOrDefault(item => item.TaskItem.GUID == taskGuid);
      return ShowTaskSteps(task);
    }

    /// <summary>Reads the project's task files again; a file that can't be read from the project stays as it is.</summary>
    internal async Task LoadFiles()
    {
      foreach (var file in TaskAssistantModel.ProjectTaskFiles.ToList())
      {
        var read = await TaskFileUtils.ReadTaskFileFromProject(file.Guid);
        if (!read.Item1)
          continue;
        read.Item2.Guid = file.Guid;
        TaskAssistantModel.AddTaskFile(read.Item2, TaskAssistantModel.GetMetadata(TaskUtil.ParseGuid(file.Guid) ?? System.Guid.Empty));
        if (TaskAssistantModel.CurrentTaskFile == file)
          ShowTaskFile(read.Item2, false);
      }
    }

    /// <summary>
    /// Closes the shown tasks of the task item (and the designer on it when closeDesigner is set); the pane is
    /// locked until the caller is done with the file.
    /// </summary>
    internal Task ClearTaskFile(System.Guid taskItemGuid, bool closeDesigner)
    {
      IsLocked = true;
      var file = TaskAssistantModel.CurrentTaskFile;
      if (file == null || TaskUtil.ParseGuid(file.Guid) != taskItemGuid)
        return Task.CompletedTask;
      if (closeDesigner)
        IsDesignerEnabled = false;
      TaskViewModel.CurrentTask = null;
      NotifyPropertyChanged("Control");
      ProjectItems.Clear();
      Tasks.Clear();
      TaskAssistantModel.CurrentTaskFile = null;
      return Task.CompletedTask;
    }

    /// <summary>Takes the file out of the project's task files.</summary>
    internal Task RemoveTaskFile(TaskAssistantFile taskFile)
    {
      TaskAssistantModel.RemoveTaskFile(taskFile);
      return Task.CompletedTask;
    }

    /// <summary>
    /// Writes the task file (and its metadata beside it) to the path, asked for in a save dialog when none is given;
    /// the path written, or null when the dialog is cancelled or the write fails without throwing.
    /// </summary>
    internal async Task<string> ExportTaskFile(TaskAssistantFile taskFile, string metadataXml, string path, bool showErrors, bool throwErrors)
    {
      if (string.IsNullOrEmpty(path))
      {
        path = AskExportPath();
        if (path == null)
          return null;
      }
      var helper = new TaskFileHelper(path);
      string error = null;
      try
      {
        if (!await helper.WriteTaskFile(taskFile))
          error = string.IsNullOrEmpty(helper.ErrorMessage) ? TaskAssistantRes.SaveTaskFileErrorMsg : helper.ErrorMessage;
        else if (!string.IsNullOrEmpty(metadataXml))
          System.IO.File.WriteAllText(path + ".xml", metadataXml);
      }
      catch (System.Exception e)
      {
        error = e.Message;
      }
      if (error == null)
        return path;
      if (throwErrors)
        throw new ArcGIS.Desktop.TaskAssistant.Exceptions.ExportTaskException(error);
      if (showErrors)
        ShowError(error);
      return null;
    }

    /// <summary>The task file's path chosen in a save dialog; null when it is cancelled.</summary>
    private static string AskExportPath()
    {
      var dialog = new ArcGIS.Desktop.Catalog.SaveItemDialog
      {
        Title = TaskAssistantRes.ExportTaskItemCaption,
        DefaultExt = TaskConstants.TaskFileExt,
        OverwritePrompt = true
      };
      return dialog.ShowDialog() == true ? dialog.FilePath : null;
    }

    private static void ShowError(string message) => ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(message, TaskAssistantRes.ErrorCaption);

    /// <summary>Shows the task's steps and palettes (its nodes are made the first time it is shown).</summary>
    internal Task ShowTaskSteps(TaskAssistantTaskItem task)
    {
      if (task == null)
        return Task.CompletedTask;
      if (task.Children.Count == 0)
      {
        foreach (var item in task.TaskItem.Items)
        {
          if (item is TaskAssistantPalette palette)
            task.Children.Add(new TaskAssistantPaletteItem(task, palette));
          else if (item is TaskAssistantStep step)
            task.Children.Add(new TaskAssistantStepItem(task, step));
        }
      }
      TaskViewModel.CurrentTask = new TaskAssistantTaskProjectItemViewModel(task);
      NotifyPropertyChanged("Control");
      return Task.CompletedTask;
    }

    internal Task MoveSteps(TaskAssistantTreeViewItemViewModel[] items, TaskAssistantTreeViewItemViewModel newParent, int index)
    {
      return OperationManager.DoAsync(new MoveStepsOperation(items, index, newParent, TaskAssistantModel.CurrentTaskFile, TaskViewModel));
    }

    internal Task MoveTasks(TaskAssistantTreeViewItemViewModel[] items, TaskAssistantTreeViewItemViewModel newParent, int index)
    {
      return OperationManager.DoAsync(new MoveTasksOperation(items, index, newParent, TaskAssistantModel.CurrentTaskFile, ProjectItems, Tasks));
    }

    /// <summary>Moves groups or tasks to the index at the top level of the tree (groups stay ahead of the tasks).</summary>
    internal Task MoveStandaloneObjects(TaskAssistantTreeViewItemViewModel[] items, int index)
    {
      if (items.Length == 0)
        return Task.CompletedTask;
      if (items[0] is TaskAssistantGroupProjectItemViewModel)
        return OperationManager.DoAsync(new MoveGroupsOperation(items, index, null, TaskAssistantModel.CurrentTaskFile, ProjectItems, Tasks));
      return OperationManager.DoAsync(new MoveTasksOperation(items, index, null, TaskAssistantModel.CurrentTaskFile, ProjectItems, Tasks));
    }

    /// <summary>Imports a task file dropped on the pane into the project (activating the pane when show is set).</summary>
    internal Task ImportTaskFile(string taskFile, bool show) => LoadTaskFile(taskFile, show);

    /// <summary>Selects the node of the group or task in the tree.</summary>
    internal Task MoveToItem(TaskAssistantXMLObject item)
    {
      Select(Find(Tasks, item));
      return Task.CompletedTask;
    }

    /// <summary>Shows the task and selects its step.</summary>
    internal async Task MoveToItem(TaskAssistantXMLObject task, TaskAssistantXMLObject item)
    {
      await ShowTask(task);
      var steps = TaskViewModel.CurrentTask?.Children;
      var step = Find(steps, item);
      if (step != null)
        TaskViewModel.MoveToStep(steps.IndexOf(step));
    }

    /// <summary>Shows the task and selects the step in its palette.</summary>
    internal async Task MoveToItem(TaskAssistantXMLObject task, TaskAssistantXMLObject palette, TaskAssistantXMLObject item)
    {
      await ShowTask(task);
      var steps = TaskViewModel.CurrentTask?.Children;
      var paletteNode = Find(steps, palette);
      var step = Find(paletteNode?.Children, item);
      if (step != null)
        await TaskViewModel.MoveToPaletteStep(steps.IndexOf(paletteNode), paletteNode.Children.IndexOf(step), true);
    }

    /// <summary>Selects the node; with a step node also shows the node's task and selects the step in it.</summary>
    internal async Task MoveToItemForUndoRedo(TaskAssistantTreeViewItemViewModel itemVM, TaskAssistantTreeViewItemViewModel stepVM)
    {
      Select(itemVM);
      if (stepVM == null)
        return;
      if (itemVM?.Model is TaskAssistantTaskItem task && TaskViewModel.CurrentTask?.Model != task)
        await ShowTaskSteps(task);
      Select(stepVM);
    }

    /// <summary>The designer's item: the current step or palette of the shown task, else the tree's selection.</summary>
    private TaskAssistantTreeViewItemViewModel DesignerItem => HasControl ? TaskViewModel.CurrentStepOrPalette : SelectedTreeItem;

    internal Task CreateNewTaskGroup()
    {
      var group = new TaskAssistantGroup(new XElement("group", new XElement("name", TaskAssistantViewRes.NewGroupName)));
      return OperationManager.DoAsync(new NewTaskGroupOperation(group, TaskAssistantModel.CurrentTaskFile, SelectedTreeItem, ProjectItems, Tasks));
    }

    internal Task CreateNewTask()
    {
      var task = new TaskAssistantTask(TaskAssistantViewRes.NewTaskName);
      return OperationManager.DoAsync(new NewTaskOperation(task, TaskAssistantModel.CurrentTaskFile, SelectedTreeItem, ProjectItems, Tasks));
    }

    /// <summary>Adds a step after the current one (in its palette for a palette step); an empty name takes the default.</summary>
    internal async Task CreateNewStepAsync(bool isPaletteStep, string name, string tooltip, string description, bool autoRun)
    {
      if (!HasControl)
        await ShowTaskSteps((SelectedTreeItem?.Model as TaskAssistantTreeViewItem)?.Item is TaskAssistantTask ? SelectedTreeItem.Model as TaskAssistantTaskItem
          : SelectedTreeItem?.Parent?.Model as TaskAssistantTaskItem);
      var step = new TaskAssistantStep(string.IsNullOrEmpty(name) ? TaskAssistantTaskViewRes.NewStepName : name)
      { Tooltip = tooltip, UpperDescription = description, AutoRun = autoRun };
      await OperationManager.DoAsync(new NewStepOperation(step, TaskAssistantModel.CurrentTaskFile, TaskViewModel, true, isPaletteStep));
    }

    internal Task CreateNewPaletteAsync()
    {
      var palette = new TaskAssistantPalette(TaskAssistantViewRes.NewPaletteName);
      return OperationManager.DoAsync(new NewPaletteOperation(palette, TaskAssistantModel.CurrentTaskFile, TaskViewModel, TaskViewModel.CurrentStepOrPalette));
    }

    internal Task CreateNewPaletteStepAsync() => CreateNewStepAsync(true, "", "", "", false);

    /// <summary>Puts the item's name in edit mode; the tree commits the new name.</summary>
    internal void RenameItem()
    {
      if (DesignerItem != null)
        DesignerItem.InEditMode = true;
    }

    internal Task DeleteItem()
    {
      var item = DesignerItem;
      var file = TaskAssistantModel.CurrentTaskFile;
      if (item is TaskAssistantGroupProjectItemViewModel group)
        return OperationManager.DoAsync(new DeleteTaskGroupOperation(group, file, ProjectItems, Tasks));
      if (item?.Model is TaskAssistantTaskItem)
        return OperationManager.DoAsync(new DeleteTaskOperation(item, file, ProjectItems, Tasks));
      if (item?.Model is TaskAssistantStepItem || item?.Model is TaskAssistantPaletteItem)
        return OperationManager.DoAsync(new DeleteStepOperation(item, item.Parent, file, TaskViewModel));
      return Task.CompletedTask;
    }

    internal void CutItem() => ToClipboard(true);

    internal void CopyItem() => ToClipboard(false);

    /// <summary>The clipboard keeps the item itself; a paste adds a copy of it (and deletes a cut item's node).</summary>
    private void ToClipboard(bool isCut)
    {
      var item = DesignerItem;
      if (item == null)
        return;
      foreach (var node in Tasks)
        node.ClearCutItems();
      TaskViewModel.CurrentTask?.ClearCutItems();
      item.IsCut = isCut;
      ClipboardHelper.CopyToClipboard(new List<TaskAssistantXMLObject> { ((TaskAssistantTreeViewItem)item.Model).Item }, isCut);
    }

    internal async Task PasteItem()
    {
      var file = TaskAssistantModel.CurrentTaskFile;
      var cut = ClipboardHelper.IsCut ? Tasks.Select(n => n.CutItem).FirstOrDefault(n => n != null) ?? TaskViewModel.CurrentTask?.CutItem : null;
      foreach (var item in TaskUtil.Safe(ClipboardHelper.ClipboardContents).ToList())
      {
        if (item is TaskAssistantGroup group)
        {
          var copy = new TaskAssistantGroup(new XElement("group", new XElement("name", group.Name), new XElement("description", group.Description)));
          foreach (var task in group.Tasks)
            copy.Tasks.Add((TaskAssistantTask)task.Clone());
          await OperationManager.DoAsync(new PasteTaskGroupOperation(copy, cut, file, SelectedTreeItem, ProjectItems, Tasks));
        }
        else if (item is TaskAssistantTask task)
        {
          await OperationManager.DoAsync(new NewTaskOperation((TaskAssistantTask)task.Clone(), file, SelectedTreeItem, ProjectItems, Tasks));
          if (cut != null)
          {
            cut.IsCut = false;
            await OperationManager.DoAsync(new DeleteTaskOperation(cut, file, ProjectItems, Tasks));
          }
        }
        else if (item is TaskAssistantStep step)
          await OperationManager.DoAsync(new PasteStepOperation((TaskAssistantStep)step.Clone(), cut, file, TaskViewModel));
        else if (item is TaskAssistantPalette palette)
          await OperationManager.DoAsync(new PastePaletteOperation((TaskAssistantPalette)palette.Clone(), cut, file, TaskViewModel));
      }
      if (cut != null)
        ClipboardHelper.ClearClipboard();
    }

    private async Task ShowTask(TaskAssistantXMLObject task)
    {
      if ((TaskViewModel.CurrentTask?.Model as TaskAssistantTreeViewItem)?.Item == task)
        return;
      var node = Find(Tasks, task);
      Select(node);
      await ShowTaskSteps(node?.Model as TaskAssistantTaskItem);
    }

    private static void Select(TaskAssistantTreeViewItemViewModel node)
    {
      if (node == null)
        return;
      if (node.Parent != null)
        node.Parent.IsExpanded = true;
      node.IsSelected = true;
    }

    private static TaskAssistantTreeViewItemViewModel FindSelected(IEnumerable<TaskAssistantTreeViewItemViewModel> nodes)
    {
      foreach (var node in TaskUtil.Safe(nodes))
      {
        var found = node.IsSelected ? node : FindSelected(node.Children);
        if (found != null)
          return found;
      }
      return null;
    }

    private static TaskAssistantTreeViewItemViewModel Find(IEnumerable<TaskAssistantTreeViewItemViewModel> nodes, TaskAssistantXMLObject item)
    {
      foreach (var node in TaskUtil.Safe(nodes))
      {
        if ((node.Model as TaskAssistantTreeViewItem)?.Item == item)
          return node;
        var found = Find(node.Children, item);
        if (found != null)
          return found;
      }
      return null;
    }
  }

  /// <summary>The project's task files (with the metadata read beside them) and the one the assistant works on.</summary>
  internal class TaskAssistant
  {
    private readonly List<TaskAssistantFile> _projectTaskFiles = new List<TaskAssistantFile>();
    private readonly Dictionary<System.Guid, string> _metadata = new Dictionary<System.Guid, string>();

    internal TaskAssistantFile CurrentTaskFile { get; set; }

    internal IReadOnlyList<TaskAssistantFile> ProjectTaskFiles => _projectTaskFiles;

    /// <summary>Adds the file to the project's task files, in place of one with the same task id.</summary>
    internal void AddTaskFile(TaskAssistantFile taskFile, string metadataXml)
    {
      System.Guid guid = TaskUtil.ParseGuid(taskFile.Guid) ?? System.Guid.Empty;
      int index = _projectTaskFiles.FindIndex(file => TaskUtil.ParseGuid(file.Guid) == guid);
      if (index >= 0)
      {
        if (CurrentTaskFile == _projectTaskFiles[index])
          CurrentTaskFile = taskFile;
        _projectTaskFiles[index] = taskFile;
      }
      else
        _projectTaskFiles.Add(taskFile);
      _metadata[guid] = metadataXml;
    }

    internal void RemoveTaskFile(TaskAssistantFile taskFile)
    {
      _projectTaskFiles.Remove(taskFile);
      _metadata.Remove(TaskUtil.ParseGuid(taskFile.Guid) ?? System.Guid.Empty);
      if (CurrentTaskFile == taskFile)
        CurrentTaskFile = null;
    }

    /// <summary>The project's task file of the task item; null when the project has none.</summary>
    internal TaskAssistantFile GetTaskFileFromProject(System.Guid taskItemGuid)
    {
      return _projectTaskFiles.FirstOrDefault(file => TaskUtil.ParseGuid(file.Guid) == taskItemGuid);
    }

    /// <summary>Keeps the task item's metadata as changed in the designer.</summary>
    internal void SetMetadata(System.Guid taskItemGuid, string metadataXml)
    {
      _metadata[taskItemGuid] = metadataXml;
    }

    /// <summary>The metadata read with the task item's file; null without any.</summary>
    internal string GetMetadata(System.Guid taskItemGuid)
    {
      return _metadata.TryGetValue(taskItemGuid, out string metadataXml) ? metadataXml : null;
    }
  }
}
