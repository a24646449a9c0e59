/*
 * Manages the connections from the desktop application to workflow repositories and the panes,
 * dock panes and per-connection manager objects that depend on them. Connections live in a
 * dictionary keyed by a normalized path. Manager objects live in one dictionary per manager type,
 * keyed the same way and created on first request. Connecting resolves the path, stores the
 * connection, initializes its configuration, marks the connection manager as initialized, then
 * initializes the edit validator, dock panes and events. Project save rewrites stored connection
 * paths and job lists, and project close or connection removal disposes all managers and clears
 * the connection table.
 */
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow;
using ArcGIS.Desktop.Internal.Workflow.Configuration;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Internal.Workflow.WorkerPane;
using ArcGIS.Desktop.Internal.Workflow.WorkflowPane;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TaskAssistant;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ESRI.ArcGIS.ItemIndex;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using Properties = ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ArcGIS.Desktop.Workflow
{
  public sealed class WorkflowModule : Module
  {
    /// <summary>
    /// Module-level configuration instance; per-connection configuration is read through
    /// GetWorkflowConfiguration instead.
    /// </summary>
    private WorkflowConfiguration _workflowConfiguration = new WorkflowConfiguration();
    /// <summary>
    /// One entry per manager type, each holding that type's managers keyed by normalized path;
    /// filled lazily by GetManagerInternal and emptied by the RemoveManagers methods.
    /// </summary>
    private List<IWorkflowManagerServiceDictionary> _managers = new List<IWorkflowManagerServiceDictionary>();

    /// <summary>
    /// Keyed by NormalizePath output, so a .jtc or .gdb connection is found by file name alone
    /// while other paths, such as server URLs, are used whole.
    /// </summary>
    private Dictionary<string, WorkflowConnectionInternal> connections = new Dictionary<string, WorkflowConnectionInternal>();
    private string offlinePath;
    /// <summary>
    /// Used by GetManager when it is called with a null key; set from the active portal, by
    /// GetCurrentServerUrl, or by the first ConnectAsync call that finds it still null.
    /// </summary>
    private string serverUrl;
    private string proAdminLocation;
    /// <summary>
    /// Created on first use in a thread-safe way; any message the locker reports is shown as an
    /// information dialog.
    /// </summary>
    private Lazy<MapLocker> mapLocker = new Lazy<MapLocker>((Func<MapLocker>) (() => new MapLocker((Action<string>) (msg => DialogHelper.ShowDialog(Properties.Resources.Executing, msg, MessageType.Information)))), true);
    /// <summary>
    /// Starts with an empty handler that outside code cannot remove, so OnConnectionChanged can
    /// invoke the delegate without a null check.
    /// </summary>
    private EventHandler<EventArgs> connectionChanged = (EventHandler<EventArgs>) ((a, b) => {});

    private WorkflowModule()
    {
      // These subscriptions are undone in Uninitialize; the same method groups are passed there so
      // the matching handlers are removed.
      ProjectSavingEvent.Subscribe(new Func<ProjectEventArgs, Task>(this.OnProjectSavingAsync), false);
      ProjectClosedEvent.Subscribe(new Action<ProjectEventArgs>(this.OnProjectClosed), false);
      ActivePortalChangeEvent.Subscribe(new Action<ActivePortalChangeEventArgs>(this.OnPortalChange), false);
      MindFusion.Licensing.LicenseManager.AddLicense("<MINDFUSION_LICENSE_KEY>");
      // Sets the installed-state condition at load time, so commands tied to that state are
      // enabled or disabled before first use.
      this.CheckProAdminInstalledState();
    }

    protected override void Uninitialize()
    {
      ProjectSavingEvent.Unsubscribe(new Func<ProjectEventArgs, Task>(this.OnProjectSavingAsync));
      ProjectClosedEvent.Unsubscribe(new Action<ProjectEventArgs>(this.OnProjectClosed));
      ActivePortalChangeEvent.Unsubscribe(new Action<ActivePortalChangeEventArgs>(this.OnPortalChange));
      // Connections are disposed here, but the manager dictionaries are left as they are.
      foreach (WorkflowConnectionInternal connectionInternal in this.connections.Values)
        connectionInternal.Dispose();
    }

    /// <summary>
    /// Rewrites each stored connection item before the project is written: relative file paths are
    /// repathed to absolute ones, consolidation is enabled, and dirty items have their job list
    /// stored as project item data.
    /// </summary>
    private async Task OnProjectSavingAsync(ProjectEventArgs args)
    {
      ArcGIS.Desktop.Core.Project project = args.Project;
      WorkflowConnectionContainer connectionContainer = WorkflowManagerProjectItemContainerExtensions.GetWorkflowConnections(project);
      if (connectionContainer == null)
        return;
      // Project item access runs on the queued worker thread, so the loop is wrapped in
      // QueuedTask.Run and the save waits for it.
      await QueuedTask.Run((Action) (() =>
      {
        foreach (WorkflowConnectionItem connectionItem in connectionContainer)
        {
          if (connectionItem == null)
            continue;
          // Server URLs and already rooted paths are left alone; a relative file path is resolved
          // against the current project file's location.
          if (!WorkflowModule.IsServerPath(connectionItem.Path) && !System.IO.Path.IsPathRooted(connectionItem.Path))
          {
            string absolutePath = PathUtilities.MakeAbsolutePath(connectionItem.Path, new FileInfo(ArcGIS.Desktop.Core.Project.Current.URI));
            ItemInfoValue itemInfo = new ItemInfoValue()
            {
              type = "WorkflowConnection",
              catalogPath = connectionItem.Path
            };
            ((IInternalGISProjectItem) project).RepathProjectItem(itemInfo, absolutePath);
          }
          if (connectionItem is IProjectItemConsolidation consolidation)
          {
            consolidation.ConsolidationResources = new string[1]
            {
              connectionItem.Path
            };
            consolidation.ConsolidatePath = true;
            // File connections are saved relative to the project, server connections are saved as
            // given.
            consolidation.SetPathSaveRelative(!WorkflowModule.IsServerPath(connectionItem.Path));
            ((IItemInternal) connectionItem).Commit();
          }
          // Only changed items are refreshed and written, so clean items keep their stored job
          // data.
          if (connectionItem.IsDirty)
          {
            ((IItemInternal) connectionItem).Fetch(BrowseConcerns.RefreshDetails);
            connectionItem.GetStoredFavoriteJobTypes();
            Logger.Log((Func<string>) (() => "Saving jobs"), Logger.Severity.Debug, nameof (OnProjectSavingAsync));
            ((IInternalGISProjectItem) project).UpdateProjectItemData(connectionItem.TypeID, connectionItem.Path, connectionItem.GetJobXml());
          }
        }
      }));
    }

    private void OnProjectClosed(ProjectEventArgs args)
    {
      Logger.Log((Func<string>) (() => args.Project.URI + " has been closed"), Logger.Severity.Debug, nameof (OnProjectClosed));
      // Passing false skips disconnecting each manager and clearing the service registry, but the
      // managers are still disposed and the connection table cleared.
      this.Cleanup(false);
    }

    private void OnPortalChange(ActivePortalChangeEventArgs obj) => this.serverUrl = WorkflowModule.GetServerUrlFromPortal(obj.ActivePortalURL);

    /// <summary>
    /// True when any connection is registered, not only the one stored in Path.
    /// </summary>
    public static bool IsConnected => WorkflowModule.Current.connections.Count > 0;

    /// <summary>
    /// A manager is created for the path if none exists yet, so a new manager reports false until
    /// ConnectAsync marks it initialized.
    /// </summary>
    public static bool GetIsConnected(string path)
    {
      WorkflowConnectionManager manager = WorkflowModule.GetManager<WorkflowConnectionManager>(path);
      return manager != null && manager.IsInitialized;
    }

    /// <summary>
    /// Reflects the most recent ConnectAsync call only, whichever path it connected.
    /// </summary>
    public static bool IsOffline { get; private set; }

    internal static bool IsServerConnection { get; private set; }

    /// <summary>
    /// Set only when a connect call reports itself as the master connection task, and cleared by
    /// Disconnect when that path is disconnected.
    /// </summary>
    internal static string Path { get; set; }

    internal static string OfflinePath => WorkflowModule.Current.OfflinePathInternal;

    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    internal static IInternalLayoutsModule LayoutInternal => FrameworkApplication.FindModule("esri_layouts") as IInternalLayoutsModule;

    internal static IInternalCoreModule InternalCoreModule
    {
      get
      {
        IInternalCoreModule internalCoreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
        if (internalCoreModule == null)
          throw new Exception(Properties.Resources.UnableToLoadCoreModule);
        return internalCoreModule;
      }
    }

    internal DefineAOIHelper GetDefineAOIHelper(string path)
    {
      WorkflowConnectionInternal connection = WorkflowModule.GetConnection(path);
      return connection != null ? connection.DefineAOIHelper : (DefineAOIHelper) null;
    }

    internal MapLocker MapLocker => this.mapLocker.Value;

    internal TaskLocker GetTaskLocker(string path)
    {
      WorkflowConnectionInternal connection = WorkflowModule.GetConnection(path);
      return connection != null ? connection.TaskLocker : (TaskLocker) null;
    }

    internal EditValidator GetEditValidator(string path)
    {
      WorkflowConnectionInternal connection = WorkflowModule.GetConnection(path);
      return connection != null ? connection.EditValidator : (EditValidator) null;
    }

    internal string OfflinePathInternal
    {
      get
      {
        // With no explicit value, defaults to a WorkflowOffline.gdb next to the current project
        // file; this needs an open project.
        return this.offlinePath ?? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ArcGIS.Desktop.Core.Project.Current.URI), "WorkflowOffline.gdb");
      }
      set => this.offlinePath = value;
    }

    internal event EventHandler<EventArgs> ConnectionChanged
    {
      add => this.connectionChanged += value;
      remove => this.connectionChanged -= value;
    }

    /// <summary>
    /// Raised by ConnectAsync only for master connections, with this module as the sender.
    /// </summary>
    internal void OnConnectionChanged(object sender, EventArgs e) => this.connectionChanged((object) sender, e);

    /// <summary>
    /// Null unless the active pane is a job view.
    /// </summary>
    public static Models.JobModels.Job CurrentJob => (FrameworkApplication.Panes.ActivePane as JobViewModel)?.Job;

    /// <summary>
    /// These three helpers act on the AOI helper of the connection stored in Path.
    /// </summary>
    internal static async Task DefineAOIAsync(string jobID, string jobName, string mapPath) => await WorkflowModule.Current.GetDefineAOIHelper(WorkflowModule.Path).DefineAsync(jobID, jobName, mapPath);

    internal static async Task ClearAOIAsync() => await WorkflowModule.Current.GetDefineAOIHelper(WorkflowModule.Path).ClearAOIAsync();

    internal static async Task FinishDefineAOIAsync(bool save) => await WorkflowModule.Current.GetDefineAOIHelper(WorkflowModule.Path).FinishDefineAOIAsync(save);

    internal static WorkflowModule Current
    {
      get
      {
        // Throws rather than returning null, so callers of Current can assume the module is
        // loaded.
        if (!(FrameworkApplication.FindModule("workflow_module") is WorkflowModule module))
          throw new Exception(Properties.Resources.ErrorLoadingModule);
        return module;
      }
    }

    internal static WorkflowConfiguration GetWorkflowConfiguration(string path)
    {
      WorkflowConnectionInternal connection = WorkflowModule.GetConnection(path);
      // A missing connection throws NotConnectedException, unlike GetExecutingJobs, which returns
      // null.
      return connection != null ? connection.Configuration : throw new NotConnectedException();
    }

    internal static Dictionary<string, string> GetExecutingJobs(string path)
    {
      WorkflowConnectionInternal connection = WorkflowModule.GetConnection(path);
      return connection?.ExecutingJobs;
    }

    private static WorkflowConnectionInternal GetConnection(string path)
    {
      path = WorkflowModule.NormalizePath(path);
      // A null path, or one not yet connected, yields null rather than throwing.
      return path == null || !WorkflowModule.Current.connections.ContainsKey(path) ? (WorkflowConnectionInternal) null : WorkflowModule.Current.connections[path];
    }

    internal static string GetWorkflowUsername(string path)
    {
      UserDetails userDetails = (UserDetails) null;
      // Any failure to read the user, such as NotConnectedException, is swallowed and treated as
      // no user.
      try
      {
        userDetails = WorkflowModule.GetUser(path);
      }
      catch
      {
      }
      // The operating system user name is used only in test mode and only when the path is not
      // connected; otherwise a missing user gives null.
      return userDetails != null ? userDetails.UserName : (!WorkflowModule.GetIsConnected(path) && FrameworkApplication.TestMode ? Environment.UserName : (string) null);
    }

    internal static Task<string> GetCurrentPortalUsername(string path = "")
    {
      IInternalCoreModule internalCoreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
      SignOn signOn = internalCoreModule.GetSignOn();
      // A null path is turned into an empty string before it is passed to the sign-on lookup.
      if (path == null)
        path = "";
      Logger.Log((Func<string>) (() => "Getting username for portal at " + path), Logger.Severity.Debug, nameof (GetCurrentPortalUsername));
      return signOn.GetSignedOnUsernameAsync(path);
    }

    internal static async Task<Tuple<string, string>> GetCurrentServerUrl()
    {
      // Refreshes the cached server URL from the active portal and returns both, server URL first
      // and portal second.
      string activePortalAsync = await SignOn.GetActivePortalAsync();
      WorkflowModule.Current.serverUrl = WorkflowModule.GetServerUrlFromPortal(activePortalAsync);
      return new Tuple<string, string>(WorkflowModule.Current.serverUrl, activePortalAsync);
    }

    private static string GetServerUrlFromPortal(string portalUrl)
    {
      Uri uri = new Uri(portalUrl);
      // Keeps only the portal's host and builds an https address on fixed port 9443; path and
      // original port are dropped.
      return string.Format("{0}://{1}:9443", (object) "https", (object) uri.Host);
    }

    internal static bool IsServerPath(string path)
    {
      if (string.IsNullOrEmpty(path))
        return false;
      // Case-insensitive prefix test, so both http and https addresses count as server paths and
      // null or empty never does.
      return path.StartsWith("http", StringComparison.OrdinalIgnoreCase);
    }

    internal static Task<string> GetPortalName(string path, string portalPath)
    {
      Uri uri1 = new Uri(path);
      Uri uri2 = new Uri(portalPath);
      // When both URLs share a host, ignoring case, the signed-on organization name is looked up;
      // otherwise the host of path itself is returned as the name.
      return uri2 != (Uri) null && uri1.Host.Equals(uri2.Host, StringComparison.OrdinalIgnoreCase) ? WorkflowModule.GetPortalNameInternal(portalPath) : Task.FromResult<string>(uri1.Host);
    }

    internal static Task<string> GetPortalNameInternal(string portalPath)
    {
      IInternalCoreModule internalCoreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
      return internalCoreModule.GetSignOn().GetSignedOnOrganizationNameAsync(portalPath);
    }

    internal static Task<string> GetCurrentPortalPath() => SignOn.GetActivePortalAsync();

    public static async Task<WorkflowConnection> ConnectAsync()
    {
      // Must be called from the thread that TaskHelper accepts; it throws otherwise.
      TaskHelper.ThrowOnWrongThread();
      try
      {
        bool isMasterConnectionTask = false;
        // When any connection already exists no new connection is made, and the returned status
        // has IsMasterConnectionTask false.
        if (!WorkflowModule.IsConnected)
        {
          WorkflowConnectionContainer connectionContainer = WorkflowManagerProjectItemContainerExtensions.GetWorkflowConnections(ArcGIS.Desktop.Core.Project.Current);
          // Only the first connection item of the project is used; a project without one raises
          // ConnectionException.
          WorkflowConnectionItem conn = connectionContainer != null ? connectionContainer.FirstOrDefault<WorkflowConnectionItem>() : (WorkflowConnectionItem) null;
          if (conn == null)
            throw new ConnectionException(Properties.Resources.ErrorNotConnectedToRepository);
          Logger.Log((Func<string>) (() => string.Format("Connecting to the Workflow Manager repository: {0}", (object) conn.Path)), Logger.Severity.Debug, nameof (ConnectAsync));
          isMasterConnectionTask = await WorkflowModule.ConnectAsync(conn.Path, (string) null);
        }
        return new WorkflowConnection()
        {
          WorkflowConnectionStatus = new WorkflowConnectionStatus()
          {
            IsOffline = WorkflowModule.IsOffline,
            IsMasterConnectionTask = isMasterConnectionTask,
            Connection = WorkflowModule.GetConnection(WorkflowModule.Path)
          }
        };
      }
      catch (Exception ex)
      {
        Logger.Log((Func<string>) (() => string.Format("Unable to connect to the Workflow Manager repository: {0}", (object) ex.Message)), Logger.Severity.Debug, nameof (ConnectAsync));
        // The failure is logged and rethrown unchanged to the caller.
        throw;
      }
    }

    internal static async Task<bool> ConnectAsync(string path, string portalPath = null)
    {
      Logger.Log((Func<string>) (() => "Connect"), Logger.Severity.Debug, nameof (ConnectAsync));
      string overridePath = (string) null;
      // For a file path with a project open, the offline geodatabase path is handed to the
      // connection manager and a relative path is made absolute against the project file.
      if (!WorkflowModule.IsServerPath(path) && ArcGIS.Desktop.Core.Project.Current != null)
      {
        overridePath = WorkflowModule.OfflinePath;
        if (!System.IO.Path.IsPathRooted(path))
          path = PathUtilities.MakeAbsolutePath(path, new FileInfo(ArcGIS.Desktop.Core.Project.Current.URI));
      }
      WorkflowConnectionManager connManager = WorkflowModule.GetManager<WorkflowConnectionManager>(path);
      WorkflowConnectionStatus status = await connManager.ConnectAsync(path, portalPath, overridePath);
      // A null connection in the status reuses the one already stored under the normalized key,
      // which must then exist; a new connection replaces any entry under that key.
      if (status.Connection == null)
        status.Connection = WorkflowModule.Current.connections[WorkflowModule.NormalizePath(path)];
      else
        WorkflowModule.Current.connections[WorkflowModule.NormalizePath(path)] = status.Connection;
      if (WorkflowModule.Current.serverUrl == null)
        WorkflowModule.Current.serverUrl = path;
      WorkflowModule.IsOffline = status.IsOffline;
      WorkflowModule.IsServerConnection = status.IsServerConnection;
      if (WorkflowModule.IsServerConnection)
        FrameworkApplication.State.Activate("esri_workflow_isServerConnectionState");
      else
        FrameworkApplication.State.Deactivate("esri_workflow_isServerConnectionState");
      // If configuration fails the connection is removed again before the error propagates, so no
      // half-initialized entry stays in the table.
      try
      {
        await WorkflowModule.Current.InitializeConfigurationAsync(path);
      }
      catch
      {
        WorkflowModule.Current.Disconnect(path);
        throw;
      }
      // Set only after configuration succeeded, so GetIsConnected turns true only for fully
      // configured connections.
      connManager.IsInitialized = true;
      if (status.IsMasterConnectionTask)
        WorkflowModule.Path = path;
      Logger.Log((Func<string>) (() => "~Connect"), Logger.Severity.Debug, nameof (ConnectAsync));
      // Job prompts may come from other threads, so the message box is marshalled to the UI
      // dispatcher and its result returned.
      WorkflowModule.GetManager<JobsManager>(path).PromptCallback = (Func<string, string, MessageBoxButton, MessageBoxResult>) ((msg, title, buttons) => System.Windows.Application.Current.Dispatcher.Invoke<MessageBoxResult>((Func<MessageBoxResult>) (() => ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(msg, title, buttons, MessageBoxImage.Question))));
      await status.Connection.EditValidator.InitializeAsync();
      // Dock panes are initialized only if they already exist; panes created later are not touched
      // here.
      JobPropertiesDockPaneViewModel propertiesDockPane = WorkflowModule.FindJobPropertiesDockPane();
      if (propertiesDockPane != null)
        await propertiesDockPane.InitializeInternalAsync();
      UserConfigurationDockPaneViewModel configurationDockPane = WorkflowModule.FindUserConfigurationDockPane();
      if (configurationDockPane != null)
        await configurationDockPane.InitializeInternalAsync();
      // Listeners are told about the change only for the master connection, after the panes are
      // ready.
      if (status.IsMasterConnectionTask)
        WorkflowModule.Current.OnConnectionChanged((object) WorkflowModule.Current, new EventArgs());
      await (WorkflowModule.FindWorkerDockPane()?.InitializeEvents() ?? Task.CompletedTask);
      return status.IsMasterConnectionTask;
    }

    internal static UserDetails GetUser(string path)
    {
      WorkflowConfiguration workflowConfiguration = WorkflowModule.GetWorkflowConfiguration(path);
      return workflowConfiguration != null ? workflowConfiguration.CurrentUser : (UserDetails) null;
    }

    /// <summary>
    /// Returns the first connection item in the project, or null when there is no project or no
    /// connection container.
    /// </summary>
    internal static WorkflowConnectionItem GetConnectionItem(string key = null) => !(((IInternalProject) ArcGIS.Desktop.Core.Project.Current)?.GetProjectItemContainer("WorkflowConnection") is WorkflowConnectionContainer connectionContainer) ? (WorkflowConnectionItem) null : connectionContainer.FirstOrDefault<WorkflowConnectionItem>();

    internal static IEnumerable<Models.JobModels.JobIdentifier> GetJobsFromConnection(
      WorkflowConnectionItem item)
    {
      // GetProjectItemDataAsync is waited on with Result, so this must run on the thread
      // Interop.ThrowOnWrongThread accepts.
      Interop.ThrowOnWrongThread();
      return WorkflowModule.GetJobsFromString(((IInternalGISProjectItem) ArcGIS.Desktop.Core.Project.Current).GetProjectItemDataAsync(item.TypeID, item.Path).Result);
    }

    /// <summary>
    /// Returns null for null or empty input. Text not starting with '&lt;' is a comma list of IDs:
    /// "12,15" gives two identifiers with ID2 "12" and "15" and no Name. Otherwise every Job
    /// element supplies ID2 and Name from its ID and Name children.
    /// </summary>
    internal static IEnumerable<Models.JobModels.JobIdentifier> GetJobsFromString(string xml)
    {
      if (string.IsNullOrEmpty(xml))
        return (IEnumerable<Models.JobModels.JobIdentifier>) null;
      if (xml[0] != '<')
        return ((IEnumerable<string>) xml.Split(',')).Select<string, Models.JobModels.JobIdentifier>((Func<string, Models.JobModels.JobIdentifier>) (id2 => new Models.JobModels.JobIdentifier()
        {
          ID2 = id2
        }));
      IEnumerable<Models.JobModels.JobIdentifier> jobsFromString;
      // The document is loaded before the reader is disposed, so the lazily projected sequence
      // still works afterwards; a Job without an ID or Name child throws when it is enumerated.
      using (TextReader textReader = (TextReader) new StringReader(xml))
        jobsFromString = XDocument.Load(textReader).Descendants((XName) "Job").Select<XElement, Models.JobModels.JobIdentifier>((Func<XElement, Models.JobModels.JobIdentifier>) (id => new Models.JobModels.JobIdentifier()
        {
          ID2 = id.Element((XName) "ID").Value,
          Name = id.Element((XName) "Name").Value
        }));
      return jobsFromString;
    }

    internal static JobViewModel CurrentJobPane => FrameworkApplication.Panes.ActivePane as JobViewModel;

    internal static WorkflowPaneViewModel CurrentWorkflowPane
    {
      get
      {
        WorkflowPaneViewModel activePane = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
        // A non-workflow active pane is logged at info level and null is returned.
        if (activePane == null)
          Logger.Log((Func<string>) (() => "Current pane is not a Workflow Pane"), Logger.Severity.Info, nameof (CurrentWorkflowPane));
        return activePane;
      }
    }

    /// <summary>
    /// async void, so every failure from the connection dialog is handled here; a null path means
    /// the user cancelled and nothing else happens.
    /// </summary>
    internal async void ConnectToWorkflowAsync()
    {
      string connPath;
      try
      {
        connPath = await this.GetConnectionPath();
      }
      catch (Exception ex)
      {
        Logger.Log((Func<string>) (() => "Unable to create connection file " + ex.ToString()), Logger.Severity.Debug, nameof (ConnectToWorkflowAsync));
        DialogHelper.ShowDialog(Properties.Resources.Error, Properties.Resources.UnableToCreateConnection, MessageType.Error);
        return;
      }
      if (connPath == null)
        return;
      await this.AddConnectionAsync(connPath);
      if (ArcGIS.Desktop.Core.Project.Current != null)
      {
        FileInfo connFileInfo = new FileInfo(connPath);
        FileInfo projectFileInfo = new FileInfo(ArcGIS.Desktop.Core.Project.Current.URI);
        // With a project open the stored path is turned relative to the project file before the
        // pane is opened with it.
        connPath = PathUtilities.GetRelativePath(connFileInfo, projectFileInfo);
      }
      // If no workflow pane could be returned, the worker dock pane is activated instead and asked
      // to connect when nothing is connected yet.
      if (this.OpenWorkflowPane(connPath, (string) null) != null)
        return;
      WorkerDockPaneViewModel pane = WorkflowModule.FindWorkerDockPane();
      if (pane == null)
        return;
      pane.Activate();
      if (WorkflowModule.IsConnected)
        return;
      pane.ConnectInternal();
    }

    internal async Task AddConnectionAsync(string path, string alias = null)
    {
      if (string.IsNullOrEmpty(alias))
        alias = System.IO.Path.GetFileNameWithoutExtension(path);
      WorkflowConnectionContainer connectionContainer = WorkflowManagerProjectItemContainerExtensions.GetWorkflowConnections(ArcGIS.Desktop.Core.Project.Current);
      if (connectionContainer == null)
        Logger.Log((Func<string>) (() => "Unable to get workflow connection container from project"), Logger.Severity.Warning, nameof (AddConnectionAsync));
      else
        await WorkflowModule.InternalCoreModule?.OperationManager?.DoAsync((Operation) new AddProjectItemOperation(connectionContainer.CreateItemPrototype(alias, path, "WorkflowConnection", ""), ArcGIS.Desktop.Internal.DesktopService.ImportParameters.Default()));
    }

    internal async Task<ClosedPanes> RemoveConnectionAsync(WorkflowConnectionItem item)
    {
      // Windows, dock pane events and panes are torn down on the UI thread first; only then are
      // managers disconnected on the worker thread.
      ClosedPanes result = await ThreadUtilities.ExecuteOnUIAsync<ClosedPanes>((Func<ClosedPanes>) (() =>
      {
        NotesViewModel.CloseOpenWindows();
        ArcGIS.Desktop.Internal.Workflow.Dialogs.StepHelpJobPaneViewModel.CloseOpenWindows();
        WorkerDockPaneViewModel workerDockPane = WorkflowModule.FindWorkerDockPane();
        if (workerDockPane != null)
          workerDockPane.UninitializeEvents();
        if (WorkflowModule.FindUserConfigurationDockPane() != null)
          WorkflowModule.FindUserConfigurationDockPane().UninitializeInternal();
        if (WorkflowModule.FindJobPropertiesDockPane() != null)
          WorkflowModule.FindJobPropertiesDockPane().UninitializeInternal();
        ClosedPanes closedPanes = new ClosedPanes();
        // Panes are told they are closing before job views are disposed and the workflow pane is
        // closed.
        this.NotifyWorkflowPaneClosing(item.Path);
        closedPanes.JobPanes = this.DisposeAllJobViews(item.Path);
        closedPanes.WorkflowPaneClosed = this.CloseWorkflowPane(item.Path);
        return (ClosedPanes) closedPanes;
      }));
      await QueuedTask.Run((Action) (() => this.Cleanup(true)));
      return result;
    }

    internal void RemoveAllAOIMaps()
    {
      if (this.connections == null)
        return;
      foreach (WorkflowConnectionInternal connectionInternal in this.connections.Values)
        connectionInternal?.DefineAOIHelper?.RemoveAllAOIMapsAsync();
    }

    internal async Task DisposePanesAsync()
    {
      foreach (WorkflowConnectionInternal connectionInternal in this.connections.Values)
        await connectionInternal.DisposePanesAsync();
    }

    internal WorkflowPaneViewModel OpenWorkflowPane(string path, string portalPath)
    {
      WorkflowConnectionInternal connection = WorkflowModule.GetConnection(path);
      // A known connection opens or reuses its own pane; otherwise a new pane is created from a
      // CIM view built from the path.
      if (connection != null)
        return connection.OpenWorkflowPane(portalPath);
      return FrameworkApplication.Panes.Create("esri_workflow_workflowPane", new object[1]
      {
        (object) CIMViewFactory.CreateWorkflowCIMView(path, portalPath)
      }) as WorkflowPaneViewModel;
    }

    internal void WorkflowPaneCreated(WorkflowPaneViewModel pane)
    {
      string key = WorkflowModule.NormalizePath(pane.Path);
      // Panes whose path has no connection are not recorded anywhere.
      if (!this.connections.ContainsKey(key))
        return;
      this.connections[key].WorkflowPane = pane;
    }

    internal void OpenWorkflow()
    {
      if (!(WorkflowModule.InternalCoreModule?.GetContextMenuProjectItem() is WorkflowConnectionItem connectionItem))
        return;
      connectionItem.OpenView();
    }

    internal async void SetDWLogin()
    {
      using (DataWorkspaceConnectionViewModel vm = new DataWorkspaceConnectionViewModel())
      {
        // The view model is initialized for the master path and disposed after the modal dialog
        // closes.
        await vm.InitializeAsync(WorkflowModule.Path);
        DialogManager.ShowDialog((ViewModelBase) vm);
      }
    }

    internal bool CloseWorkflowPane(string path) => WorkflowModule.GetConnection(path)?.CloseWorkflowPane() ?? false;

    private void NotifyWorkflowPaneClosing(string path) => (WorkflowModule.GetConnection(path))?.NotifyWorkflowPaneClosing();

    internal async void ExecuteJobQueryAsync(string path, int queryID)
    {
      WorkflowPaneViewModel pane = this.FindWorkflowPane(path);
      if (pane == null)
        return;
      try
      {
        // A pane disposed while the query runs ends the call silently.
        await pane.ExecuteQueryAsync(queryID);
      }
      catch (ObjectDisposedException)
      {
      }
    }

    internal JobViewModel OpenJobView(
      string jobID,
      string path,
      string portalPath,
      Action executeAfterCreated = null)
    {
      WorkflowConnectionInternal connection = WorkflowModule.GetConnection(path);
      // A known connection decides whether to reuse an existing job view; without one a new job
      // pane is created from a CIM view.
      if (connection != null)
        return connection.OpenJobView(jobID, path, portalPath, executeAfterCreated);
      return FrameworkApplication.Panes.Create("esri_workflow_jobView", new object[1]
      {
        (object) CIMViewFactory.CreateJobCIMView(jobID, path, portalPath)
      }) as JobViewModel;
    }

    internal void JobViewCreated(string jobID, JobViewModel pane) => (WorkflowModule.GetConnection(pane.Path))?.JobViewCreated(jobID, pane);

    internal void JobViewActivated(string jobID, JobViewModel pane) => (WorkflowModule.GetConnection(pane.Path))?.JobViewActivated(jobID, pane);

    internal ClosedPanes CloseJobView(string path, string jobID)
    {
      WorkflowConnectionInternal connection = WorkflowModule.GetConnection(path);
      return connection?.CloseJobView(jobID);
    }

    internal void UpdatePathsInViews(string oldPath, string newName, string newPath)
    {
      oldPath = WorkflowModule.NormalizePath(oldPath);
      newPath = WorkflowModule.NormalizePath(newPath);
      // Moves the connection to its new key after its views are updated; an unknown old path does
      // nothing.
      if (!this.connections.ContainsKey(oldPath))
        return;
      WorkflowConnectionInternal connection = this.connections[oldPath];
      connection.UpdatePathsInViews(newName, newPath);
      this.connections.Remove(oldPath);
      this.connections[newPath] = connection;
    }

    internal void Disconnect(string key)
    {
      key = WorkflowModule.NormalizePath(key);
      // Clears the master Path when the disconnected key matches its normalized form.
      if (WorkflowModule.NormalizePath(WorkflowModule.Path) == key)
        WorkflowModule.Path = (string) null;
      // GetManagerInternal creates a manager if none exists for the key, so this always yields one
      // to disconnect.
      this.GetManagerInternal<WorkflowConnectionManager>(key)?.Disconnect();
      this.GetEditValidator(key)?.Dispose();
      // The connection entry is removed only after the manager is disconnected and the edit
      // validator disposed.
      if (this.connections.ContainsKey(key))
        this.connections.Remove(key);
      Logger.Log((Func<string>) (() => "Disconnected"), Logger.Severity.Warning, nameof (Disconnect));
    }

    internal void ShowNotification(string title, string msg, string imageUrl)
    {
      // Notifications are not shown in test mode.
      if (FrameworkApplication.TestMode)
        return;
      ImageSource imageSource = BitmapUtil.GetImageSource(imageUrl);
      FrameworkApplication.AddNotification(new Notification()
      {
        Title = title,
        Message = msg,
        ImageSource = imageSource,
        HelpText = (string) null
      });
    }

    internal async Task AddTaskFileAsync()
    {
      Guid Guid = Guid.Empty;
      Item contextMenuProjectItem = WorkflowModule.InternalCoreModule?.GetContextMenuProjectItem();
      if (contextMenuProjectItem != null)
      {
        // The task item is matched to the right-clicked item by path; no match leaves the Guid
        // empty and leads to the error dialog below.
        TaskProjectItem taskProjectItem = ArcGIS.Desktop.Core.Project.Current.GetItems<TaskProjectItem>().FirstOrDefault<TaskProjectItem>((Func<TaskProjectItem, bool>) (item => item.Path == contextMenuProjectItem.Path));
        if (taskProjectItem != null)
          Guid = taskProjectItem.TaskItemGuid;
      }
      // The literal "null" stands in for the name in messages when no item was right-clicked.
      string itemName = contextMenuProjectItem?.Name ?? "null";
      if (Guid != Guid.Empty)
      {
        await TaskAssistantHelper.AddWorkflowAsync(Guid, itemName);
      }
      else
      {
        string msg = string.Format(Properties.Resources.ErrorSavingTaskFile, (object) itemName);
        Logger.Log((Func<string>) (() => msg + " : Failed to retrieve task project item."), Logger.Severity.Debug, nameof (AddTaskFileAsync));
        DialogHelper.ShowDialog(Properties.Resources.Error, msg, MessageType.Error);
      }
    }

    private async Task InitializeConfigurationAsync(string path)
    {
      try
      {
        await WorkflowModule.GetWorkflowConfiguration(path).InitializeAsync(path);
      }
      catch (Exception ex)
      {
        Logger.Log((Func<string>) (() => string.Format("Failed initializing {0} => {1}", (object) path, (object) ex.ToString())), Logger.Severity.Warning, nameof (InitializeConfigurationAsync));
        // Every failure is rethrown as ConnectionException with the original as inner exception,
        // which ConnectAsync relies on to disconnect.
        throw new ConnectionException(ex.Message, ex);
      }
    }

    internal void Cleanup(bool disconnect)
    {
      // With disconnect true, each connection's manager is disconnected and its service registry
      // entry cleared before the common cleanup.
      if (disconnect && this.connections != null)
      {
        foreach (WorkflowConnectionInternal connectionInternal in this.connections.Values)
        {
          if (connectionInternal != null)
          {
            string key = WorkflowModule.NormalizePath(connectionInternal.Path);
            this.GetManagerInternal<WorkflowConnectionManager>(key)?.Disconnect();
            ServiceRegistry.Clear(key);
          }
        }
      }
      Logger.Log((Func<string>) (() => "Disconnected"), Logger.Severity.Debug, nameof (Cleanup));
      // Disposes every manager and clears the connection table, whether or not disconnect was
      // requested.
      WorkflowModule.RemoveAllManagers();
      FrameworkApplication.State.Deactivate("esri_workflow_workflowConnectionExistsState");
    }

    internal WorkflowPaneViewModel FindWorkflowPane(string path) => WorkflowModule.GetConnection(path)?.FindWorkflowPane();

    internal JobViewModel FindJobView(string path, string jobID) => WorkflowModule.GetConnection(path)?.FindJobView(jobID);

    internal static JobPropertiesDockPaneViewModel FindJobPropertiesDockPane()
    {
      // Returns the dock pane only if it has already been created, otherwise null.
      return FrameworkApplication.DockPaneManager.IsDockPaneCreated("esri_workflow_jobPropertiesDockPane") ? FrameworkApplication.DockPaneManager.Find("esri_workflow_jobPropertiesDockPane") as JobPropertiesDockPaneViewModel : (JobPropertiesDockPaneViewModel) null;
    }

    internal static WorkerDockPaneViewModel FindWorkerDockPane()
    {
      return FrameworkApplication.DockPaneManager.IsDockPaneCreated("esri_workflow_workerDockPane") ? FrameworkApplication.DockPaneManager.Find("esri_workflow_workerDockPane") as WorkerDockPaneViewModel : (WorkerDockPaneViewModel) null;
    }

    internal static void OpenInAdmin()
    {
      try
      {
        // Any failure, such as a missing executable or registry value, is reported as an invalid
        // installation and logged.
        WorkflowModule.Current.OpenInAdminInternal(WorkflowModule.GetConnectionItem());
      }
      catch (Exception ex)
      {
        DialogHelper.ShowDialog(Properties.Resources.Error, Properties.Resources.InvalidArcGISWorkflowManagerProAdminInstallation, MessageType.Error);
        Logger.Log((Func<string>) (() => "Error opening Pro Admin: " + ex.Message), Logger.Severity.Debug, nameof (OpenInAdmin));
      }
    }

    internal static void OpenUserConfiguration()
    {
      // Unlike the Find helpers, this does not check whether the dock pane was created first.
      if (!(FrameworkApplication.DockPaneManager.Find("esri_workflow_userConfigurationDockPane") is UserConfigurationDockPaneViewModel dockPaneViewModel))
        return;
      dockPaneViewModel.Activate();
    }

    internal static UserConfigurationDockPaneViewModel FindUserConfigurationDockPane()
    {
      return FrameworkApplication.DockPaneManager.IsDockPaneCreated("esri_workflow_userConfigurationDockPane") ? FrameworkApplication.DockPaneManager.Find("esri_workflow_userConfigurationDockPane") as UserConfigurationDockPaneViewModel : (UserConfigurationDockPaneViewModel) null;
    }

    private IList<string> DisposeAllJobViews(string path)
    {
      WorkflowConnectionInternal connection = WorkflowModule.GetConnection(path);
      return connection?.DisposeAllJobViews();
    }

    private Task<string> GetConnectionPath()
    {
      // The connections dialog is used unless the current-user registry setting
      // ShowOldDatabaseConnectionUI is a number above zero.
      bool useConnectionsDialog = true;
      RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\ESRI\\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Settings\\");
      if (registryKey != null)
      {
        object obj = registryKey.GetValue("ShowOldDatabaseConnectionUI");
        registryKey.Close();
        if (obj != null && Convert.ToInt32(obj) > 0)
          useConnectionsDialog = false;
      }
      TaskCompletionSource<string> pathTask = new TaskCompletionSource<string>();
      string newFile = string.Empty;
      string platform = string.Empty;
      if (useConnectionsDialog)
      {
        ConnectionsDialogViewModel connectionsDialog = new ConnectionsDialogViewModel("", 1, default (ConnectionsDialogViewModel.ConnectionsTabsEnum), default (DatabaseConnectionFileLocation), (IDatabaseConnectionUtilContainer) null, (IServerConnectionService) null, (IDatabaseConnectionService) null, (string[]) null, false);
        ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog((ViewModelBase) connectionsDialog);
        newFile = connectionsDialog.NewDatabaseConnectionDialogViewModel.SdeConnectionName;
        platform = connectionsDialog.NewDatabaseConnectionDialogViewModel.DatabasePlatform;
        bool? dialogResult = connectionsDialog.DialogResult;
        // A false dialog result or an empty connection name completes the task with null, which
        // callers read as cancelled; a result with no value counts as accepted if a name was
        // given.
        if (dialogResult.HasValue && !dialogResult.Value || string.IsNullOrEmpty(newFile))
        {
          pathTask.SetResult((string) null);
          return pathTask.Task;
        }
      }
      else
      {
        DatabaseConnectionDialogViewModel vm = new DatabaseConnectionDialogViewModel((ServerConnectionManager) null, (Action<bool>) null)
        {
          ConnectionOption = 1
        };
        ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog((ViewModelBase) vm);
        newFile = vm.SdeConnectionName;
        platform = vm.DatabasePlatform;
        bool? dialogResult = vm.DialogResult;
        if (dialogResult.HasValue && !dialogResult.Value || string.IsNullOrEmpty(newFile))
        {
          pathTask.SetResult((string) null);
          return pathTask.Task;
        }
      }
      // Oracle platforms, matched on "oracle" or "Oracle", get a further geodatabase dialog before
      // the file is renamed; every other platform is renamed at once.
      if (platform.Contains("oracle") || platform.Contains("Oracle"))
      {
        try
        {
          GeoDatabaseConnectionDialogViewModel gvm = new GeoDatabaseConnectionDialogViewModel();
          gvm.OnGetGeoDatabaseConnectionProperties(newFile, -1L);
          ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog((ViewModelBase) gvm);
          // Cancel and an already initialized dialog both complete the task with the renamed file
          // straight away.
          if (gvm.IsCancel)
          {
            pathTask.SetResult(this.GetJTCPath(newFile));
          }
          else if (gvm.IsInitialized)
          {
            pathTask.SetResult(this.GetJTCPath(newFile));
          }
          else
          {
            // Otherwise the task completes later, when the dialog reports IsInitialized as true;
            // the handler then unsubscribes itself so it runs once.
            PropertyChangedEventHandler onPropertyChanged = null;
            onPropertyChanged = (PropertyChangedEventHandler) ((sender, e) =>
            {
              if (!(sender is GeoDatabaseConnectionDialogViewModel connectionDialogViewModel) || e == null || string.IsNullOrEmpty(e.PropertyName))
                return;
              if (!(e.PropertyName == "IsInitialized") || !connectionDialogViewModel.IsInitialized)
                return;
              pathTask.SetResult(this.GetJTCPath(newFile));
              ((PropertyChangedBase) gvm).PropertyChanged -= onPropertyChanged;
            });
            ((PropertyChangedBase) gvm).PropertyChanged += onPropertyChanged;
          }
        }
        catch (Exception ex)
        {
          Logger.Log((Func<string>) (() => "Unable to change schema on connection file " + ex.ToString()), Logger.Severity.Debug, nameof (GetConnectionPath));
          DialogHelper.ShowDialog(Properties.Resources.Error, Properties.Resources.UnableToCreateConnection, MessageType.Error);
          // A failure cancels the task, so awaiting it throws.
          pathTask.SetCanceled();
        }
      }
      else
        pathTask.SetResult(this.GetJTCPath(newFile));
      return pathTask.Task;
    }

    /// <summary>
    /// Renames the connection file in its folder to the same name with a .jtc extension, so
    /// conn.sde becomes conn.jtc. An existing .jtc of that name is deleted first; a failed delete
    /// is logged and rethrown.
    /// </summary>
    internal string GetJTCPath(string sdePath)
    {
      string jtcPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sdePath), System.IO.Path.GetFileNameWithoutExtension(sdePath)) + ".jtc";
      if (File.Exists(jtcPath))
      {
        try
        {
          File.Delete(jtcPath);
        }
        catch (Exception ex)
        {
          Logger.Log((Func<string>) (() => "Unable to delete existing JTC file " + ex.ToString()), Logger.Severity.Debug, nameof (GetJTCPath));
          throw;
        }
      }
      File.Move(sdePath, jtcPath);
      return jtcPath;
    }

    internal static string NormalizePath(string path)
    {
      // The suffix test is case-sensitive, so a path ending in ".JTC" is kept whole; a path ending
      // in repo.jtc becomes repo.jtc with folders dropped.
      if (path != null && (path.EndsWith(".jtc") || path.EndsWith(".gdb")))
        path = System.IO.Path.GetFileName(path);
      return path;
    }

    internal void CheckProAdminInstalledState()
    {
      // A present InstallDir value turns the installed-state condition on and stores the folder
      // for OpenInAdminInternal.
      this.proAdminLocation = RegistryUtilities.GetStringValue("Software\\ESRI\\ElraVo\\WorkflowManager", "InstallDir");
      if (this.proAdminLocation != null)
      {
        Logger.Log((Func<string>) (() => "Pro admin is installed"), Logger.Severity.Debug, nameof (CheckProAdminInstalledState));
        FrameworkApplication.State.Activate("esri_workflow_proAdminInstalledState");
      }
      else
      {
        Logger.Log((Func<string>) (() => "Pro admin is NOT installed"), Logger.Severity.Debug, nameof (CheckProAdminInstalledState));
        FrameworkApplication.State.Deactivate("esri_workflow_proAdminInstalledState");
      }
    }

    internal void OpenInAdminInternal(WorkflowConnectionItem connItem)
    {
      string fileName = System.IO.Path.Combine(this.proAdminLocation, "bin", "WMXConfigManager.exe");
      if (!File.Exists(fileName))
        throw new FileNotFoundException("Unable to find ArcGIS Workflow Manager Pro Admin executable at " + fileName);
      string path = connItem.Path;
      string fileName1 = System.IO.Path.GetFileName(path);
      Logger.Log((Func<string>) (() => "Connection file is located at " + path), Logger.Severity.Debug, nameof (OpenInAdminInternal));
      string stringValue = RegistryUtilities.GetStringValue("Software\\ESRI\\ElraVo\\WorkflowManager", "ConnPath");
      if (stringValue == null)
        throw new Exception("Unable to determine connection location for ArcGIS Workflow Manager Pro Admin");
      string path1 = Environment.ExpandEnvironmentVariables(stringValue);
      if (!Directory.Exists(path1))
        Directory.CreateDirectory(path1);
      string destFileName = System.IO.Path.Combine(path1, fileName1);
      // The connection file is copied into the admin connection folder only when no file of that
      // name is there, so an existing copy is not overwritten.
      if (!File.Exists(destFileName))
      {
        Logger.Log((Func<string>) (() => string.Format("Connection file {0} does not exist in {1}... Copying file", (object) fileName1, (object) path1)), Logger.Severity.Debug, nameof (OpenInAdminInternal));
        File.Copy(path, destFileName);
      }
      string name = System.IO.Path.GetFileNameWithoutExtension(destFileName);
      Logger.Log((Func<string>) (() => "Opening " + name + " in Pro Admin"), Logger.Severity.Debug, nameof (OpenInAdminInternal));
      ProcessStartInfo startInfo = new ProcessStartInfo(fileName);
      // The admin tool is started with the connection named by file name without extension.
      startInfo.ArgumentList.Add("/connect:" + name);
      Process.Start(startInfo);
    }

    internal static T GetManager<T>(string key) where T : IInternalWorkflowManager
    {
      // A null key falls back to the cached server URL before normalizing.
      if (key == null)
        key = WorkflowModule.Current.serverUrl;
      key = WorkflowModule.NormalizePath(key);
      return WorkflowModule.Current.GetManagerInternal<T>(key);
    }

    private static void RemoveManagers(string key) => WorkflowModule.Current.RemoveManagersInternal(key);

    internal static void RemoveAllManagers() => WorkflowModule.Current.RemoveAllManagersInternal();

    /// <summary>
    /// Finds the dictionary for type T and returns the manager stored under key, creating one with
    /// a possibly non-public constructor and storing it if missing. If no dictionary for T exists
    /// yet, one is created with the new manager and added to the list.
    /// </summary>
    internal T GetManagerInternal<T>(string key) where T : IInternalWorkflowManager
    {
      foreach (IWorkflowManagerServiceDictionary manager in this._managers)
      {
        if (manager.GetInternalType() == typeof (T))
        {
          IInternalWorkflowManager workflowManager;
          manager.GetDictionary().TryGetValue(key, out workflowManager);
          if (workflowManager != null)
            return (T) workflowManager;
          T createdManager = (T) Activator.CreateInstance(typeof (T), true);
          createdManager.Path = key;
          ((WorkflowManagerServiceDictionary<T>) manager).Add(key, createdManager);
          return createdManager;
        }
      }
      WorkflowModule.WorkflowManagerServiceDictionary<T> dictionary = new WorkflowModule.WorkflowManagerServiceDictionary<T>();
      T newManager = (T) Activator.CreateInstance(typeof (T), true);
      newManager.Path = key;
      dictionary.Add(key, newManager);
      this._managers.Add((IWorkflowManagerServiceDictionary) dictionary);
      return newManager;
    }

    private void RemoveManagersInternal(string key)
    {
      foreach (IWorkflowManagerServiceDictionary manager in this._managers)
      {
        if (manager.GetDictionary().ContainsKey(key))
        {
          manager.GetDictionary()[key].Dispose();
          manager.Remove(key);
        }
      }
      // After disposing and removing the key's managers, dictionaries left empty are dropped from
      // the list.
      this._managers.RemoveAll((Predicate<IWorkflowManagerServiceDictionary>) (d => d.GetDictionary().Count == 0));
    }

    private void RemoveAllManagersInternal()
    {
      Logger.Log((Func<string>) (() => "Remove all managers"), Logger.Severity.Debug, nameof (RemoveAllManagersInternal));
      foreach (IWorkflowManagerServiceDictionary manager in this._managers)
      {
        foreach (KeyValuePair<string, IInternalWorkflowManager> keyValuePair in manager.GetDictionary())
          keyValuePair.Value.Dispose();
        manager.Clear();
      }
      this._managers.Clear();
      // The connection table is cleared too, but its connections are not disposed here.
      this.connections.Clear();
    }

    internal void RenameManagersInternal(string key, string newKey)
    {
      key = WorkflowModule.NormalizePath(key);
      newKey = WorkflowModule.NormalizePath(newKey);
      foreach (IWorkflowManagerServiceDictionary manager in this._managers)
        manager.Rename(key, newKey);
    }

    /// <summary>
    /// Lets managers of different generic types be kept and searched in one list.
    /// </summary>
    private interface IWorkflowManagerServiceDictionary
    {
      ReadOnlyDictionary<string, IInternalWorkflowManager> GetDictionary();

      Type GetInternalType();

      void Remove(string key);

      void Rename(string key, string newKey);

      void Clear();
    }

    private class WorkflowManagerServiceDictionary<T> : IWorkflowManagerServiceDictionary where T : IInternalWorkflowManager
    {
      public Dictionary<string, IInternalWorkflowManager> _dictionary = new Dictionary<string, IInternalWorkflowManager>();

      public Type GetInternalType() => typeof (T);

      /// <summary>
      /// Returns a read-only wrapper over the live dictionary, so later changes show through it.
      /// </summary>
      public ReadOnlyDictionary<string, IInternalWorkflowManager> GetDictionary() => new ReadOnlyDictionary<string, IInternalWorkflowManager>((IDictionary<string, IInternalWorkflowManager>) this._dictionary);

      public void Add(string key, T item) => this._dictionary.Add(key, (IInternalWorkflowManager) item);

      public void Remove(string key) => this._dictionary.Remove(key);

      public void Rename(string key, string newKey)
      {
        // Nothing happens when the old key is missing or the new key is already taken, so existing
        // managers are never overwritten.
        if (!this._dictionary.ContainsKey(key) || this._dictionary.ContainsKey(newKey))
          return;
        IInternalWorkflowManager workflowManager = this._dictionary[key];
        this._dictionary.Remove(key);
        // The manager's own Path is updated so it matches its new key.
        workflowManager.Path = newKey;
        this._dictionary.Add(newKey, workflowManager);
      }

      public void Clear() => this._dictionary.Clear();
    }
  }
}
