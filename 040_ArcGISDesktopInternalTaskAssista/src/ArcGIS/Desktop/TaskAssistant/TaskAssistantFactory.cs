using ArcGIS.Desktop.Internal.TaskAssistant;
using System;
using System.Threading.Tasks;
using ExceptionsError = ArcGIS.Desktop.TaskAssistant.Exceptions;
using LocalResources = ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

namespace ArcGIS.Desktop.TaskAssistant
{
  /// <summary>
  /// Singleton. The private constructor means Instance is the only way to get an object.
  /// </summary>
  public sealed class TaskAssistantFactory
  {
    private static readonly TaskAssistantFactory _instance;

    private TaskAssistantFactory() { }

    /// <summary>
    /// The static constructor creates the single instance before Instance is first read.
    /// </summary>
    static TaskAssistantFactory()
    {
      _instance = new TaskAssistantFactory();
    }

    /// <summary>
    /// Gets the singleton instance of the class <see cref="TaskAssistantFactory"/>.
    /// </summary>
    public static TaskAssistantFactory Instance
    {
      get
      {
        return _instance;
      }
    }

    /// <summary>
    ///  Checks if a task file exists a can be used to import tasks.
    /// </summary>
    /// <param name="taskFile">
    /// The full path of a task file (.esriTask) or a task file URL, or the virtual folder Util.GetVirtualTaskFolderVirtualFile();
    /// </param>
    public bool CanImportTaskFile(string taskFile)
    {
      if (ArcGIS.Desktop.Core.Project.Current == null)
        return false;

      // While the designer is enabled, importing is refused. Here that gives false, and
      // ImportTaskFileAsync throws.
      if (ArcGIS.Desktop.Internal.TaskAssistant.TaskUtil.IsDesignerEnabled)
        return false;

      return IsTaskFileValid(taskFile);
    }

    /// <summary>
    /// Imports a task file with tasks. This method read the task and adds the tasks to the current project.
    /// </summary>
    /// <param name="taskFile">
    /// The full path of a task file (.esriTask) or a task file URL, or the virtual folder Util.GetVirtualTaskFolderVirtualFile();
    /// </param>
    /// <returns>The Guid of the first task item of the imported tasks</returns>
    /// <exception cref="TaskAssistant.Exceptions.OpenTaskException">
    /// If an error is detected reading it.
    /// </exception>
    /// <exception> cref="InvalidOperationException"></exception>
    public async Task<Guid> ImportTaskFileAsync(string taskFile)
    {
      TaskAssistantModule module = TaskAssistantModule.Current;
      if (module == null)
        throw new ExceptionsError.OpenTaskException(LocalResources.TaskAssistantRes.LoadingModuleError);

      // With no current project this returns Guid.Empty instead of throwing. Because this check
      // runs before the UI thread check, an off-thread call without a project does not throw
      // either.
      if (ArcGIS.Desktop.Core.Project.Current == null)
        return Guid.Empty;

      if (!ArcGIS.Desktop.Internal.TaskAssistant.TaskUtil.OnUIThread)
        throw new System.InvalidOperationException(LocalResources.TaskAssistantRes.UIThreadError);

      // Same designer rule as CanImportTaskFile, but reported as an exception.
      if (ArcGIS.Desktop.Internal.TaskAssistant.TaskUtil.IsDesignerEnabled)
        throw new ExceptionsError.OpenTaskException(LocalResources.TaskAssistantRes.ImportDesignerError);

      TaskAssistantViewModel taVM = module.GetTaskAssistantViewModel();
      if (taVM == null)
        throw new ExceptionsError.OpenTaskException(LocalResources.TaskAssistantRes.LoadingModuleError);

      Guid taskGuid = Guid.Empty;
      try
      {
        taskGuid = await taVM.LoadTaskFile(taskFile, false);
      }
      catch (ExceptionsError.OpenTaskException err)
      {
        throw err;
      }
      return taskGuid;
    }

    /// <summary>
    /// Exports the tasks of a task item as task file.
    /// </summary>
    /// <param name="taskItemGuid">
    /// The task item guid (tasks of the task item are exported).
    /// </param>
    /// <param name="path">
    /// The path of the file. If path is null then a SaveFile dialog appears to requests a user to select a task file.
    /// </param>
    /// <returns>The path of the task file</returns>
    /// <exception cref="TaskAssistant.Exceptions.ExportTaskException">
    /// If an error is detected reading it.
    /// </exception>
    /// <exception> cref="InvalidOperationException"></exception>
    public async Task<string> ExportTaskItemAsync(Guid taskItemGuid, string path)
    {
      TaskAssistantModule module = TaskAssistantModule.Current;
      if (module == null)
        throw new ExceptionsError.ExportTaskException(LocalResources.TaskAssistantRes.LoadingModuleError);

      if (!ArcGIS.Desktop.Internal.TaskAssistant.TaskUtil.OnUIThread)
        throw new System.InvalidOperationException(LocalResources.TaskAssistantRes.UIThreadError);

      TaskAssistantViewModel taVM = module.GetTaskAssistantViewModel();
      if (taVM == null)
        throw new ExceptionsError.ExportTaskException(LocalResources.TaskAssistantRes.LoadingModuleError);
      ArcGIS.Desktop.Internal.TaskAssistant.TaskAssistant taskAssistant = taVM.TaskAssistantModel;
      // The model may not be loaded yet. It is loaded once and checked again, and if it is still
      // null, the project tasks could not be read.
      if (taskAssistant == null)
      {
        await taVM.LoadFiles();
        taskAssistant = taVM.TaskAssistantModel;
        if (taskAssistant == null)
          throw new ExceptionsError.ExportTaskException(LocalResources.TaskAssistantRes.Error_ReadingProjectTasks);
      }

      // A guid that is not part of the project fails here, before any metadata is read or a file
      // is written.
      var taskAssistantFile = taskAssistant.GetTaskFileFromProject(taskItemGuid);
      if (taskAssistantFile == null)
        throw new ExceptionsError.ExportTaskException(LocalResources.TaskAssistantRes.ExportError_NoTask);

      var taskItemMetadata = await TaskUtil.GetTaskItemMetadata(taskItemGuid);

      return await taVM.ExportTaskFile(taskAssistantFile, taskItemMetadata, path, false, true);
    }

    /// <summary>
    /// Opens the tasks of a task item. This method adds a new task item or activates an already added task item in the project.
    /// </summary>
    /// <param name="taskItemGuid">The task item guid</param>
    /// <returns>The task item guid</returns>
    /// <exception cref="TaskAssistant.Exceptions.OpenTaskException">
    /// If an error is detected reading it.
    /// </exception>
    /// <exception> cref="InvalidOperationException"></exception>
    public Task<Guid> OpenTaskItemAsync(Guid taskItemGuid)
    {
      // Guid.Empty opens the item without activating a specific task.
      return OpenTaskItemAsync(taskItemGuid, Guid.Empty);
    }

    /// <summary>
    /// Opens the tasks of a task item. This method adds a new task item or activates an already added task item in the project and activates the given task guid.
    /// </summary>
    /// <param name="taskItemGuid">The task item guid</param>
    /// <param name="taskGuid">The task guid to make sureit is active for that task item</param>
    /// <returns>The task item guid</returns>
    /// <exception cref="TaskAssistant.Exceptions.OpenTaskException">
    /// If an error is detected reading it.
    /// </exception>
    /// <exception> cref="InvalidOperationException"></exception>
    public async Task<Guid> OpenTaskItemAsync(Guid taskItemGuid, Guid taskGuid)
    {
      TaskAssistantModule module = TaskAssistantModule.Current;
      if (module == null)
        throw new ExceptionsError.OpenTaskException(LocalResources.TaskAssistantRes.LoadingModuleError);

      if (!ArcGIS.Desktop.Internal.TaskAssistant.TaskUtil.OnUIThread)
        throw new System.InvalidOperationException(LocalResources.TaskAssistantRes.UIThreadError);

      TaskAssistantViewModel taVM = module.GetTaskAssistantViewModel();
      if (taVM == null)
        throw new ExceptionsError.OpenTaskException(LocalResources.TaskAssistantRes.LoadingModuleError);

      Guid found = Guid.Empty;
      try
      {
        found = await taVM.OpenTaskItem(taskItemGuid, false);

        // Guid.Empty means no task to activate. The steps are shown only after the task item has
        // been opened.
        if (taskGuid != Guid.Empty)
        {
          await taVM.ShowTaskSteps(taskGuid);
        }
      }
      catch (ExceptionsError.OpenTaskException err)
      {
        throw err;
      }
      return found;
    }

    /// <summary>
    /// Opens a task file. This method adds a new task item or activates an already added task item in the project.
    /// </summary>
    /// <param name="taskFile">
    /// The full path of a task file (.esriTask) or a task file URL
    /// </param>
    /// <returns>The task item guid</returns>
    /// <exception cref="TaskAssistant.Exceptions.OpenTaskException">
    /// If an error is detected reading it.
    /// </exception>
    /// <exception> cref="InvalidOperationException"></exception>
    public Task<Guid> OpenTaskFileAsync(string taskFile)
    {
      // Guid.Empty opens the file without activating a specific task.
      return OpenTaskFileAsync(taskFile, Guid.Empty);
    }

    /// <summary>
    /// Checks if a task file can be opened to add a new task item or activate an already task item in the project.
    /// </summary>
    /// <param name="taskFile">
    /// The full path of a task file (.esriTask) or a task file URL
    /// </param>
    public bool CanOpenTaskFile(string taskFile)
    {
      // Unlike CanImportTaskFile, this needs no current project and ignores the designer state.
      return IsTaskFileValid(taskFile);
    }

    /// <summary>
    /// Opens a task file. This method adds a new task item or activates an already added task item in the project,
    /// shows all tasks of the task item on separate tabs and activates the task with the given task guid.
    /// </summary>
    /// <param name="taskFile">
    /// The full path of a task file (.esriTask) or a task file URL
    /// </param>
    /// <param name="taskGuid">The task Guid to activate after opening the item with the tasks</param>
    /// <returns>The task item guid</returns>
    /// <exception cref="TaskAssistant.Exceptions.OpenTaskException">
    /// If an error is detected reading it.
    /// </exception>
    /// <exception cref="InvalidOperationException"></exception>
    public async Task<Guid> OpenTaskFileAsync(string taskFile, Guid taskGuid)
    {
      TaskAssistantModule module = TaskAssistantModule.Current;
      if (module == null)
        throw new ExceptionsError.OpenTaskException(LocalResources.TaskAssistantRes.LoadingModuleError);

      if (!ArcGIS.Desktop.Internal.TaskAssistant.TaskUtil.OnUIThread)
        throw new System.InvalidOperationException(LocalResources.TaskAssistantRes.UIThreadError);

      TaskAssistantViewModel taVM = module.GetTaskAssistantViewModel();
      if (taVM == null)
        throw new ExceptionsError.OpenTaskException(LocalResources.TaskAssistantRes.LoadingModuleError);

      Guid found = Guid.Empty;
      try
      {
        found = await taVM.OpenTask(taskFile, false);
        // Guid.Empty skips activation. ShowTaskSteps runs only once OpenTask has returned without
        // throwing.
        if (taskGuid != Guid.Empty)
        {
          await taVM.ShowTaskSteps(taskGuid);
        }
      }
      catch (ExceptionsError.OpenTaskException err)
      {
        throw err;
      }
      return found;
    }

    /// <summary>
    /// Closes all task items tabs with tasks from a task file and removes the task file from project 
    /// </summary>
    /// <param name="taskItemGuid"></param>
    public async Task CloseTaskItemAsync(Guid taskItemGuid)
    {
      // This method is lenient. A missing module, an empty guid, a missing view model or an
      // unknown task item all return quietly. Only a call off the UI thread throws.
      TaskAssistantModule module = TaskAssistantModule.Current;
      if (module == null)
        return;

      if (!ArcGIS.Desktop.Internal.TaskAssistant.TaskUtil.OnUIThread)
        throw new System.InvalidOperationException(LocalResources.TaskAssistantRes.UIThreadError);

      if (taskItemGuid == Guid.Empty)
        return;

      TaskAssistantViewModel taVM = module.GetTaskAssistantViewModel();
      if (taVM == null)
        return;

      TaskAssistantFile found = taVM.TaskAssistantModel?.GetTaskFileFromProject(taskItemGuid);
      if (found == null)
        return;

      // The tabs are cleared while the file is still found in the project, and only then is the
      // file removed. IsLocked is reset only after both awaits complete, so an exception in either
      // one leaves it unchanged.
      await taVM.ClearTaskFile(taskItemGuid, true);
      await taVM.RemoveTaskFile(found);
      taVM.IsLocked = false;
    }

    /// <summary>
    /// Never throws. An empty or null path, any exception during the read, or a null result all
    /// give false. Item1 of the read result is the only thing that decides validity.
    /// </summary>
    public bool IsTaskFileValid(string taskFile)
    {
      if (string.IsNullOrEmpty(taskFile))
        return false;
      try
      {
        var readTask = TaskFileUtils.ReadLocalOrOnlineTaskFileImpl(taskFile);
        // This blocks the calling thread until the local or online read finishes, so
        // CanImportTaskFile and CanOpenTaskFile wait on it too.
        readTask.Wait();
        return readTask.Result?.Item1 ?? false;
      }
      catch { }
      return false;
    }

    /// <summary>
    /// Returns Task Item Info from a task file.
    /// </summary>
    /// <param name="taskFile">
    /// The full path of a task file (.esriTask) or a task file URL
    /// </param>
    /// <returns>
    /// An instance of TaskItemInfo or null
    /// </returns>
    /// <exception> cref="InvalidOperationException"></exception>
    /// <exception cref="TaskAssistant.Exceptions.OpenTaskException">
    /// If an error is detected reading it.
    /// </exception>
    public async Task<TaskItemInfo> GetTaskItemInfoAsync(string taskFile)
    {
      // Unlike the other entry points, a missing module gives null instead of an exception, and
      // there is no UI thread check.
      if (TaskAssistantModule.Current == null)
        return null;

      try
      {
        var read = await TaskFileUtils.ReadLocalOrOnlineTaskFile(taskFile, false);
        // On a failed read, Item4 is used as the exception message.
        if (!read.Item1)
          throw new ExceptionsError.OpenTaskException(read.Item4);

        // A successful read can still carry no file, so the path is reported in the message.
        if (read.Item2 == null)
          throw new ExceptionsError.OpenTaskException(string.Format(LocalResources.TaskAssistantViewRes.OpenTaskFileError_FileError, taskFile));

        var taFile = read.Item2;
        // Files that report internal version "1.0" are rejected with TaskFileVersionException
        // rather than OpenTaskException.
        if (taFile.InternalTaskFileVersion == "1.0")
          throw new ExceptionsError.TaskFileVersionException(LocalResources.TaskAssistantViewRes.GetTaskItemInfoError_InvalidVersion);

        return new TaskItemInfo(taFile);
      }
      catch (ExceptionsError.OpenTaskException err)
      {
        throw err;
      }
    }
  }
}
