using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;

using ServiceContracts;
using System.Runtime.Versioning;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Internal.Workflow.Models;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Workflow.WorkflowPane;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ArcGIS.Desktop.Workflow.Models
{
  /// <summary>
  /// Connects the add-in to a workflow database or server, falling back to an offline copy when the
  /// online connection fails. Concurrent ConnectAsync calls share one connection task guarded by
  /// connectionLockObj.
  /// </summary>
  internal sealed class WorkflowConnectionManager : IInternalWorkflowManager, IDisposable, ILogServiceSync
  {
    public bool IsInitialized { get; internal set; }
    string IInternalWorkflowManager.Path { get; set; }

    #region Connect/disconnect to the core

    private object connectionLockObj = new object();

    private IWorkflowConnectionService connectionService = null;
    private Task<WorkflowConnectionInternal> connectionTask;

    private Task disconnectionTask = null;

    private bool isOfflineMode;
    private bool isConnected;
    private bool isServerConnection;

    /// <summary>
    /// Returns at once with the cached mode flags when already connected, so repeated calls never
    /// reconnect.
    /// </summary>
    internal async Task<WorkflowConnectionStatus> ConnectAsync(string path, string portalPath, string fallbackPath)
    {
      if (isConnected)
      {
        return new WorkflowConnectionStatus()
        {
          IsOffline = this.isOfflineMode,
          IsMasterConnectionTask = false,
          IsServerConnection = this.isServerConnection
        };
      }

      (this as IInternalWorkflowManager).Path = path;
      this.isServerConnection = WorkflowModule.IsServerPath(path);

      // if we are still in the process of disconnected then we can't connect
      if (this.disconnectionTask != null)
        await this.disconnectionTask;

      bool isMasterConnectionTask = false;
      try
      {
        // attach to the master connection task, or create it and connect
        Task<WorkflowConnectionInternal> workflowConnectionTask;
        // Only the first caller creates the task and becomes the master; later callers await the
        // same task and get IsMasterConnectionTask false.
        lock (this.connectionLockObj)
        {
          workflowConnectionTask = this.connectionTask;
          if (workflowConnectionTask == null)
          {
            // make sure the connection service has been found
            if (this.connectionService == null)
            {
              // The service is looked up once and reused for later connects and for Disconnect, so
              // it must be found before any task is queued.
              this.connectionService = ServiceRegistry.Find<IWorkflowConnectionService>(path);
              if (this.connectionService == null)
                throw new ConnectionException(Resources.ErrorFindingConnService);

              // If WorkflowTaskConnection plugin implements ILogService - hookup to the logger
              var logService = this.connectionService as ILogService;
              if (logService != null)
                logService.InitLogging(this, Logger.LogLevel);
            }

            Logger.Log(() => "Connecting to " + path, 4, "ConnectAsync");
            // ConnectInternal runs on the QueuedTask thread because the connection service is
            // called there.
            this.connectionTask = QueuedTask.Run<WorkflowConnectionInternal>(() =>
            {
              return this.ConnectInternal(path, portalPath, fallbackPath);
            }, TaskCreationOptions.None);
            workflowConnectionTask = this.connectionTask;
            isMasterConnectionTask = true;
          }
        }

        // The lock is released before awaiting, so other callers can attach while this one waits.
        var connection = await workflowConnectionTask;
        this.isConnected = true;
        Logger.Log(() => "Done connecting to " + path + (this.isOfflineMode ? " in offline mode" : ""), 5, "ConnectAsync");
        return new WorkflowConnectionStatus()
        {
          IsOffline = isOfflineMode,
          IsMasterConnectionTask = isMasterConnectionTask,
          IsServerConnection = isServerConnection,
          Connection = connection
        };
      }
      catch (ConnectionException cex)
      {
        // Secondary callers see the master's failure rewrapped as DuplicateConnectionException, so
        // only the master reports the original ConnectionException.
        if (!isMasterConnectionTask)
          throw new DuplicateConnectionException(cex.Message, cex);

        throw;
      }
      finally
      {
        // Cleared by the master on success and failure alike so the next connect after a failure
        // starts a new task instead of rethrowing the old result.
        if (isMasterConnectionTask)
        {
          lock (this.connectionLockObj)
          {
            this.connectionTask = null;
          }
        }
      }
    }

    /// <summary>
    /// Tries the online path first, then the offline fallbackPath. Server connections never fall
    /// back and skip the file check.
    /// </summary>
    private WorkflowConnectionInternal ConnectInternal(string path, string portalPath, string fallbackPath)
    {
      Exception connectionException = null;
      // if it's a server connection we will just try to connect using the input string rather than validating the path exists
      if (!this.isServerConnection)
      {
        if (!File.Exists(path))
        {
          // are we in testMode
          bool isTestMode = FrameworkApplication.TestMode;
          // Outside test mode a missing file always fails; in test mode an existing directory is
          // accepted in its place.
          if (!isTestMode || 
            !Directory.Exists(path))  // a directory gets checked for in TestMode since the geodatabase is represented as a directory
          {
            Logger.Log(() => string.Format("Failed to find connection file {0}", path), 5, "ConnectInternal");
            throw new ConnectionException(Resources.ConnectionFileNotFound);
          }
        }
      }

      try
      {
        this.connectionService.Connect(path, portalPath, false);
        FrameworkApplication.State.Activate("esri_workflow_onlineState");
        return new WorkflowConnectionInternal(path);
      }
      catch (Exception ex)
      {
        Logger.Log(() => string.Format("Failed connecting to {0} => {1}", path, ex.ToString()), 3, "ConnectInternal");
        // With no fallback, or for a server connection, the online failure is final.
        if (string.IsNullOrEmpty(fallbackPath) || this.isServerConnection)
          throw new ConnectionException(ex.Message, ex);
        connectionException = ex;
      }

      // A schema error offers to create or upgrade the database. If the user accepts and the tool
      // opens, the connection is abandoned so no offline connection is made.
      if (connectionException.HResult == WorkflowErrorCodes.E_JTXCORE_NEW_SCHEMA_NOT_SUPPORTED)
      {
        if (UseGPTooltoCreate(true, path))
          throw new DuplicateConnectionException(connectionException.Message, connectionException);

      }
      else if (connectionException.HResult == WorkflowErrorCodes.E_JTXCORE_OLD_SCHEMA_NOT_SUPPORTED)
      {
        // dialog to rename old structure to new structure
        if (UseGPTooltoCreate(false, path))
          throw new DuplicateConnectionException(connectionException.Message, connectionException);
      }

      // The fallback (offline) path could be in a completely different workspace
      // but have it use the same data
      try
      {
        Logger.Log(() => "Connecting to offline repository " + fallbackPath, 4, "ConnectInternal");
        // The offline connection is made with a null portal path and the offline flag set to true.
        this.connectionService.Connect(fallbackPath, null, true);
        this.isOfflineMode = true;
        FrameworkApplication.State.Deactivate("esri_workflow_onlineState");
      }
      catch (Exception ex)
      {
        Logger.Log(() => string.Format("Failed connecting to {0} => {1}", fallbackPath, ex.ToString()), 3, "ConnectInternal");
        // The original online error is reported, not the fallback error, since the online failure
        // is the cause.
        throw new ConnectionException(connectionException.Message, connectionException);
      }

      // Returns the online path even in offline mode, so managers are still found under that key.
      return new WorkflowConnectionInternal(path);
    }


    /// <summary>
    /// Asks the user, then opens the create or upgrade geoprocessing tool on a temporary .sde copy
    /// of the connection file. Returns true only when the tool dialog was opened.
    /// </summary>
    private bool UseGPTooltoCreate(bool bCreate, string path)
    {
      // Display Dialog to confirm user wants to append WM to this gdb
      var strAppend = string.Empty;
      var strAppendCaption = string.Empty;
      string GPToolName = "";
      if (bCreate)
      {
        strAppend = Resources.CreateWorkflowDatabasePrompt;
        strAppendCaption = Resources.CreateWorkflowDatabaseTitle;
        GPToolName = "CreateWorkflowDatabase";
      }
      else
      {
        strAppend = Resources.UpdateWorkflowDatabasePrompt;
        strAppendCaption = Resources.UpdateWorkflowDatabaseTitle;
        GPToolName = "UpgradeWorkflowDatabase";
      }

      if (ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(strAppend, strAppendCaption, MessageBoxButton.YesNo) == MessageBoxResult.No)
      {
        Logger.Log(() => "Cancelled by user", 5, "UseGPTooltoCreate");
        return false;
      }

      try
      {
        System.IO.FileInfo fi = new System.IO.FileInfo(Project.Current.URI);
        // Relative paths are resolved against the project file's location.
        var absolutePath = PathUtilities.MakeAbsolutePath(path, fi);

        var directory = System.IO.Path.GetDirectoryName(absolutePath);
        var sdeFileName = Path.GetFileNameWithoutExtension(absolutePath);
        var sdeFile = Path.Combine(directory, sdeFileName);
        // For example, C:\data\jobs.sde becomes C:\data\jobs.sde again, so when that file exists a
        // unique name is chosen before copying.
        var newSDEFile = sdeFile + ".sde";

        if (!System.IO.File.Exists(newSDEFile))
          System.IO.File.Copy(absolutePath, newSDEFile);
        else
        {
          newSDEFile = PathUtilities.MakeUniqueName(newSDEFile);
          System.IO.File.Copy(absolutePath, newSDEFile);
        }

        var installdir = RegistryUtilities.GetStringValue("Software\\ESRI\\ElraVo", "InstallDir");
        var strGPTool = System.IO.Path.Combine(installdir, "Resources", "ArcToolBox","Toolboxes", "Workflow Manager Tools.tbx", GPToolName);

        string[] toolArgs = { newSDEFile };
        // Use dispatcher to open dialog
        Application.Current.Dispatcher.Invoke(() =>
        {
          OpenGPTool(strGPTool, toolArgs, newSDEFile, path);
        });

        return true;
      }
      catch (System.IO.IOException ioexc)
      {
        Logger.Log(() => ioexc.Message, 5, "UseGPTooltoCreate");
        return false;
      }
      catch (System.Exception exc)
      {
        Logger.Log(() => exc.Message, 5, "UseGPTooltoCreate");
        return false;
      }
    }

    /// <summary>
    /// Runs the tool dialog. The temporary .sde copy is deleted when execution ends or the dialog
    /// closes, whether or not the tool succeeded.
    /// </summary>
    private void OpenGPTool(string strWMXDBTool, string[] toolArgs, string newSDEFile, string path)
    {
      Geoprocessing.OpenToolDialog(strWMXDBTool, toolArgs, null, true, (status, obj) => 
      {
        if (status == "OnEndExecute")
        {
          var gpResult = obj as IGPResult;
          Logger.Log(() => "Create Workflow Database GP tool execution complete.", 5, "OpenGPTool");
          if (gpResult == null)
            throw new ArgumentNullException("gpResult");

          // On success the workflow pane is opened for the original path, on the UI thread.
          if (gpResult.ErrorCode == 0)
          {
            Logger.Log(() => "Finished step execution", 5, "OpenGPTool");
            Application.Current.Dispatcher.Invoke(() =>
            {
              var cimView = CIMViewFactory.CreateWorkflowCIMView(path, null);
              var wVm = (FrameworkApplication.Panes.Create("esri_workflow_workflowPane", new object[] { cimView }) as WorkflowPaneViewModel);
              var pane = (Pane)wVm;
              pane.Activate();
            });
          }

          // delete temp sde file generated
          if (File.Exists(newSDEFile))
          {
            try
            {
              File.Delete(newSDEFile);
            }
            catch (Exception exc)
            {
              // A delete failure is only logged; the file is left in place.
              Logger.Log(() => "Unable to delete existing SDE file " + exc.ToString(), 5, "OpenGPTool");
            }
          }
        }
        else if (status == "OnClose")
        {
          // delete temp sde file generated
          if (File.Exists(newSDEFile))
          {
            try
            {
              File.Delete(newSDEFile);
            }
            catch (Exception exc)
            {
              Logger.Log(() => "Unable to delete existing SDE file " + exc.ToString(), 5, "OpenGPTool");
            }
          }
        }
      });

      return;
    }

    /// <summary>
    /// Blocks until any pending connect finishes, then runs at most one disconnect on the
    /// QueuedTask thread and waits for it.
    /// </summary>
    internal void Disconnect()
    {
      // make sure we are not still connecting
      if (this.connectionTask != null)
        this.connectionTask.Wait();

      // disconnect
      Logger.Log(() => "About to disconnect from " + (this as IInternalWorkflowManager).Path, 5, "Disconnect");
      lock (this.connectionLockObj)
      {
        // make sure we are still connected and the disconnection has not started
        if (this.isConnected && this.connectionService != null && this.disconnectionTask == null)
          this.disconnectionTask = QueuedTask.Run(() =>
          {
            this.connectionService.Disconnect();
          }, TaskCreationOptions.None);
      }
      // wait for disconnection to complete
      if (this.disconnectionTask != null)
        this.disconnectionTask.Wait();

      // The state is reset whether or not a disconnect actually ran.
      this.disconnectionTask = null;
      this.isConnected = false;
      this.isOfflineMode = false;
      (this as IInternalWorkflowManager).Path = null;
      this.IsInitialized = false;
    }

    #endregion

    public void Dispose()
    {
      // If WorkflowTaskConnection plugin implements ILogService - shutdown logging
      var logService = this.connectionService as ILogService;
      if (logService != null)
        logService.ShutdownLogging();

      // Only server connections are disconnected here; logging is shut down in every case.
      if (WorkflowModule.IsServerConnection && this.connectionService != null)
        this.connectionService.Disconnect();
    }

    internal object[,] GetLOIFCNameType()
    {
      return this.connectionService.GetLOIFCNameType();
    }

    #region ILogService

    void ILogServiceSync.AddMessage(int level, int code, string msg)
    {
      Logger.Log(() => { return msg; }, level, "AddMessage");
    }

    #endregion

    /// <summary>
    /// Wraps the service's native geodatabase pointer in a Geodatabase through its non-public
    /// (IntPtr, bool) constructor. Returns null for a zero pointer.
    /// </summary>
    internal ArcGIS.Core.Data.Geodatabase GetGeodatabase()
    {
      IntPtr geodatabasePtr = this.connectionService.GetGeodatabase();
      if (geodatabasePtr == IntPtr.Zero)
        return null;

      var ctorinfo = typeof(ArcGIS.Core.Data.Geodatabase).GetConstructor(
        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
        null,
        new Type[] { typeof(IntPtr), typeof(bool) },
        null);

      var geodatabase = ctorinfo.Invoke(new object[] { geodatabasePtr, false }) as ArcGIS.Core.Data.Geodatabase;
      return geodatabase;
    }
  }

  /// <summary>
  /// Represents a connection to a workflow manager server
  /// </summary>
  public class WorkflowConnection
  {
    internal WorkflowConnection()
    {
    }

    /// <summary>
    /// For an workflow connection status
    /// </summary>
    public WorkflowConnectionStatus WorkflowConnectionStatus { get; internal set; }

    /// <summary>
    /// Returns an instance of the manager for the connection
    /// </summary>
    /// <typeparam name="T">The desired type of workflow manager</typeparam>
    /// <returns>(Generic) type instance of that manager.</returns>
    internal T GetManager<T>() where T : IInternalWorkflowManager
    {
      // Returns default(T) when there is no connection path.
      var path = this.WorkflowConnectionStatus?.Connection?.Path;
      path = WorkflowModule.NormalizePath(path);
      if (path == null)
        return default(T);

      return WorkflowModule.Current.GetManagerInternal<T>(path);

    }
  }

  /// <summary>
  /// Represents the connection status to a workflow server
  /// </summary>
  public class WorkflowConnectionStatus
  {
    /// <summary>
    /// Indicates if we are connected in offline mode
    /// </summary>
    public bool IsOffline { get; set; }
    /// <summary>
    /// Indicates if this connection attempt is priary/master or a secondary attempt that merely waited for the master to complete
    /// </summary>
    internal bool IsMasterConnectionTask { get; set; }
    /// <summary>
    /// Indicates if this is a server connection
    /// </summary>
    internal bool IsServerConnection { get; set; }
    /// <summary>
    /// The connection info
    /// </summary>
    internal WorkflowConnectionInternal Connection { get; set; }
  }

  /// <summary>
  /// Orders table entries by their string value; a null Value throws.
  /// </summary>
  internal class TableListCompare :
       System.Collections.Generic.IComparer<KeyValuePair<object, string>>
  {
    public int Compare(KeyValuePair<object, string> x,
                                        KeyValuePair<object, string> y)
    {
      return x.Value.CompareTo(y.Value);
    }
  }
}
