using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Threading.Tasks;

namespace ServiceContracts.NativeWrappers
{
  /// <summary>
  /// This class is a wrapper around the native Workflow Connection Service.  
  /// It is responsible for communication wrapper and exposing the required methods, properties and verifications.
  /// </summary>
  /// <seealso cref="ServiceContracts.IWorkflowConnectionService" />
  internal class ConnectionServiceWrapper : IWorkflowConnectionService, ILogService
  {
    INativeWorkflowConnectionService nativeWorkflowConnectionService;
    public ConnectionServiceWrapper(INativeWorkflowConnectionService nativeWorkflowConnectionService)
    {
      this.nativeWorkflowConnectionService = nativeWorkflowConnectionService;
    }
    /// <summary>
    /// Connects to a jtx geodatabase
    /// </summary>
    /// <param name="path">Path to existing gdb</param>
    /// <param name="portalpath">Path to an online geodatabase (Not currently used)</param>
    /// <param name="bIsOffline"> True if geodatabase is in SQLite format</param>
    public Task Connect(string path, string portalpath, bool bIsOffline = false)
    {
      return QueuedTask.Run(() =>
      {
        nativeWorkflowConnectionService.Connect(path, bIsOffline);
      });
    }

    public void Disconnect()
    {
      nativeWorkflowConnectionService.Disconnect();
    }

    public IntPtr GetGeodatabase()
    {
      return nativeWorkflowConnectionService.GetGeodatabase();
    }

    public object[,] GetLOIFCNameType()
    {
      return nativeWorkflowConnectionService.GetLOIFCNameType();
    }

    /// <summary>
    /// Logging is forwarded only if the native service also implements ILogService; otherwise the
    /// call does nothing.
    /// </summary>
    public void InitLogging(ILogServiceSync pSync, int logLevel)
    {
      (this.nativeWorkflowConnectionService as ILogService)?.InitLogging(pSync, logLevel);
    }

    public void ShutdownLogging()
    {
      (this.nativeWorkflowConnectionService as ILogService)?.ShutdownLogging();
    }
  }
}
