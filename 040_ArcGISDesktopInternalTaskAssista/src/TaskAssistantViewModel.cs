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
  internal class TaskAssistantViewModel : DockPane
  {
    internal const string DockPaneID = "esri_taskassistant_TaskAssistantViewModel";
    private OperationManager _operationManager;

    /// <summary>The undo stack of the designer's operations, made when first used.</summary>
    public override OperationManager OperationManager => _operationManager ??= new OperationManager();

    internal TaskAssistantModel TaskAssistantModel { get; } = new TaskAssistantModel();

    /// <summary>The tree nodes of the file's groups and tasks.</summary>
    internal List<TaskAssistantTreeViewItem> ProjectItems { get; } = new List<TaskAssistantTreeViewItem>();

    /// <summary>The view models of the top nodes of the tree.</summary>
    public ObservableCollection<TaskAssistantTreeViewItemViewModel> Tasks { get; } = new ObservableCollection<TaskAssistantTreeViewItemViewModel>();

    internal TaskAssistantTaskViewModel TaskViewModel { get; } = new TaskAssistantTaskViewModel();

    /// <summary>The task's view shown in the pane in place of the tree once a task is opened; none before.</summary>
    internal object Control => TaskViewModel.CurrentTask != null ? TaskViewModel : null;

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
      TaskAssistantModel.CurrentTaskFile = file;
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
      System.Guid.TryParse(file.Guid, out System.Guid guid);
      return Task.FromResult(guid);
    }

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

  /// <summary>The task file the assistant works on.</summary>
  internal class TaskAssistantModel
  {
    internal TaskAssistantFile CurrentTaskFile { get; set; }
  }
}
