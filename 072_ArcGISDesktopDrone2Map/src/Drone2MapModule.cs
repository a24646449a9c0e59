using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Workspace;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using MappingUtilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.Drone2Map
{
  /// <summary>
  /// The module of the drone mapping application: it holds the application's service (the open
  /// drone project and the engine's native service) and the workspace engine, opens a drone
  /// project with its Pro project, saves them, keeps the temporary files of the session and runs
  /// work on the UI and worker threads for the part.
  /// </summary>
  internal sealed class Drone2MapModule : Module
  {
    /// <summary>The module's id in the application's configuration.</summary>
    internal const string ModuleID = "esri_drone2map_Drone2MapModule";

    private static Drone2MapModule _this;
    private readonly List<string> _tempDirectories = new List<string>();
    private readonly List<string> _tempFiles = new List<string>();
    private Drone2MapService _d2mService;
    private IWorkspaceInterface _workspaceEngineInterface;

    /// <summary>
    /// The module as the framework loaded it.
    /// </summary>
    internal static Drone2MapModule Instance =>
      _this ?? (_this = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.FindModule(ModuleID) as Drone2MapModule);

    /// <summary>
    /// The folder that the part's assembly (and its data) lies in.
    /// </summary>
    internal static string Drone2MapExtensionsFolder => Path.GetDirectoryName(typeof(Drone2MapModule).Assembly.Location);

    #region Services

    /// <summary>
    /// The application's service: the open drone and Pro projects, the processing state and the
    /// engine's native service.
    /// </summary>
    internal Drone2MapService D2MService => _d2mService ??= new Drone2MapService();

    /// <summary>
    /// The workspace engine that makes, opens and saves the drone projects.
    /// </summary>
    internal IWorkspaceInterface WorkspaceEngineInterface => _workspaceEngineInterface ??= new WorkspaceEngineInterface();

    /// <summary>
    /// The editing settings of the editing module.
    /// </summary>
    internal static IEditingSettingsInternal EditingInternal => SettingsHelper.EditingSettings;

    /// <summary>
    /// The mapping module's internal members (the active map view, the project's maps).
    /// </summary>
    internal static ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule MappingInternal =>
      FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule;

    /// <summary>
    /// The editor of the editing module (none when that module isn't loaded).
    /// </summary>
    internal static ArcGIS.Desktop.Internal.Mapping.IEditor IEditor =>
      FrameworkApplication.FindModule("esri_editing_EditingModule") as ArcGIS.Desktop.Internal.Mapping.IEditor;

    #endregion

    #region Module

    protected internal override bool Initialize()
    {
      _this = this;
      WorkspaceEngineInterface.OnServicesReady();
      return true;
    }

    protected internal override void Uninitialize()
    {
      ClearTempFiles();
      _this = null;
    }

    #endregion

    #region Projects

    /// <summary>
    /// Opens the Pro project of the file and the drone project in its folder; the drone project
    /// becomes the application's current one (the one open before is saved first).
    /// </summary>
    internal async Task OpenD2mxProject(string projectUri)
    {
      if (string.IsNullOrWhiteSpace(projectUri) || !File.Exists(projectUri))
        return;
      await TryPrepareProjectForClosing();
      var proProject = await ArcGIS.Desktop.Core.Project.OpenAsync(projectUri);
      var droneProjectFile = Project.ProductAndFolderUtils.GetDataPathFromProjectRoot(Path.GetDirectoryName(projectUri), Project.ProjectDataType.ProjectFile);
      var droneProject = File.Exists(droneProjectFile) ? await WorkspaceEngineInterface.LoadDroneProjectAsync(droneProjectFile) : null;
      if (droneProject == null)
        Drone2MapLogger.Warn($"No drone project beside {projectUri}", nameof(Drone2MapModule), nameof(OpenD2mxProject));
      D2MService.SetCurrentProjects(proProject, droneProject);
      // Repaths and map cleanups written to the project's sync file are applied as it opens.
      if (droneProject != null)
        await Project.DroneProjectSync.SynchronizeProjectAsync(droneProject);
    }

    /// <summary>
    /// Saves the open drone project before its Pro project closes.
    /// </summary>
    internal Task TryPrepareProjectForClosing()
    {
      try
      {
        if (D2MService.CurrentD2MProject is Project.DroneProject droneProject)
        {
          droneProject.Save();
          droneProject.ClearTempFiles();
        }
      }
      catch (Exception ex)
      {
        Drone2MapLogger.Error(ex, nameof(Drone2MapModule), nameof(TryPrepareProjectForClosing));
      }
      return Task.CompletedTask;
    }

    /// <summary>
    /// Saves the open Pro project.
    /// </summary>
    internal async Task<bool> SaveProProjectAsync()
    {
      var proProject = D2MService.CurrentProProject;
      return proProject != null && await proProject.SaveAsync();
    }

    /// <summary>
    /// Saves the edits of the open Pro project (when it has any).
    /// </summary>
    internal async Task<bool> SaveProjectEditsAsync()
    {
      var proProject = D2MService.CurrentProProject;
      if (proProject == null || !proProject.HasEdits)
        return true;
      return await proProject.SaveEditsAsync();
    }

    /// <summary>
    /// Ends the editing of the open Pro project, its edits saved or discarded.
    /// </summary>
    internal async Task<bool> StopEditingAsync(bool saveEdits)
    {
      var proProject = D2MService.CurrentProProject;
      if (proProject == null)
        return true;
      if (proProject.HasEdits && !(saveEdits ? await proProject.SaveEditsAsync() : await proProject.DiscardEditsAsync()))
        return false;
      return await proProject.SetIsEditingEnabledAsync(false);
    }

    /// <summary>
    /// Puts back the application's own defaults (of its settings and of new projects).
    /// </summary>
    internal void ClearApplicationDefaults()
    {
      Properties.Settings.Default.Reset();
      Properties.Settings.Default.Save();
      WorkspaceEngineInterface.ValidateApplicationDefaults();
      Events.Drone2MapSettingsResetToDefaultsEvent.Publish();
    }

    #endregion

    #region Temporary files

    /// <summary>
    /// A new empty folder for temporary files of the session (kept apart for data processing),
    /// deleted with them; an existing folder of the name is emptied when forced.
    /// </summary>
    internal string GetEmptyTempDirectory(bool force) => GetEmptyTempDirectory(forceDeleteIfExists: force, isDataProcessing: false);

    internal string GetEmptyTempDirectory(bool forceDeleteIfExists = false, bool isDataProcessing = false)
    {
      var root = Path.Combine(Path.GetTempPath(), "Drone2Map", isDataProcessing ? "Processing" : "Temp");
      var directory = Path.Combine(root, Guid.NewGuid().ToString("N"));
      if (Directory.Exists(directory) && forceDeleteIfExists)
        Directory.Delete(directory, true);
      Directory.CreateDirectory(directory);
      lock (_tempDirectories)
        _tempDirectories.Add(directory);
      return directory;
    }

    /// <summary>
    /// A new temporary file name with the extension, deleted with the session's temporary files.
    /// </summary>
    internal TempFile GetTempFile(string extension)
    {
      var file = Path.Combine(GetEmptyTempDirectory(), "temp" + extension);
      lock (_tempFiles)
        _tempFiles.Add(file);
      return new TempFile(file);
    }

    /// <summary>
    /// Deletes the temporary files and folders of the session; those still in use stay.
    /// </summary>
    internal void ClearTempFiles()
    {
      lock (_tempFiles)
      {
        foreach (var file in _tempFiles.ToList())
        {
          try
          {
            if (File.Exists(file))
              File.Delete(file);
            _tempFiles.Remove(file);
          }
          catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
          {
          }
        }
      }
      lock (_tempDirectories)
      {
        foreach (var directory in _tempDirectories.ToList())
        {
          try
          {
            if (Directory.Exists(directory))
              Directory.Delete(directory, true);
            _tempDirectories.Remove(directory);
          }
          catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
          {
          }
        }
      }
    }

    #endregion

    #region Application

    /// <summary>
    /// Opens the address in the user's browser.
    /// </summary>
    internal void OpenUrl(string url)
    {
      if (string.IsNullOrWhiteSpace(url))
        return;
      try
      {
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
      }
      catch (Exception ex)
      {
        Drone2MapLogger.Error(ex, nameof(Drone2MapModule), nameof(OpenUrl));
      }
    }

    /// <summary>
    /// Opens the backstage on the application's settings (the options).
    /// </summary>
    internal static void OnOpenSettingsBackstage()
    {
      FrameworkApplication.OpenBackstage(OptionsPropertySheetID);
    }

    /// <summary>The options of the core's configuration, which the settings show.</summary>
    internal const string OptionsPropertySheetID = "esri_core_optionsPropertySheet";

    #endregion

    #region Threads

    /// <summary>
    /// Throws when called off the worker thread while the application runs on its UI thread.
    /// </summary>
    internal static void EnsureWorkerThread() => MappingUtilities.EnsureWorkerThread();

    /// <summary>
    /// Runs the action on the UI thread and waits for it.
    /// </summary>
    internal static void RunOnUIThread(Action action) => MappingUtilities.RunOnUIThread(action);

    /// <summary>
    /// Runs the function on the UI thread and gives its result.
    /// </summary>
    internal static T RunOnUIThread<T>(Func<T> function) => MappingUtilities.RunOnUIThread(function);

    /// <summary>
    /// Starts the function on the UI thread; the task ends when the function's task does.
    /// </summary>
    internal static Task RunOnUIThread(Func<Task> function) => MappingUtilities.RunOnUIThread(function);

    /// <summary>
    /// Starts the function on the UI thread; the task gives the function's result.
    /// </summary>
    internal static Task<T> RunOnUIThread<T>(Func<Task<T>> function) => MappingUtilities.RunOnUIThread(function);

    /// <summary>
    /// Starts the function's task without awaiting it; a failure goes to the application's
    /// handler of unhandled exceptions.
    /// </summary>
    internal static void NonAwaitCall(Func<Task> function) => ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(function);
    internal static void NonAwaitCall(Func<Task> function, string caller) => ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(function, caller);

    #endregion
  }
}
