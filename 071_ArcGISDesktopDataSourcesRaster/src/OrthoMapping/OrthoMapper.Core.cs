using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.RemoteTask;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The ortho mapper's core: its single instance, the engine service it calls (advised with the
  /// instance, which takes the service's callbacks), the open sessions and the active one.
  /// </summary>
  internal partial class OrthoMapper
  {
    private static readonly Lazy<OrthoMapper> _instance = new Lazy<OrthoMapper>(() => new OrthoMapper());

    private static readonly Lazy<IOrthoMappingService> _service = new Lazy<IOrthoMappingService>(() =>
    {
      var service = ServiceManager.Find<IOrthoMappingService>();
      (service as IDesktopServiceRegisterSync)?.Advise(Instance);
      return service;
    });

    /// <summary>Set while a session runs without a user (its layers are then matched by connection string).</summary>
    internal static bool IsUnAttendedSession { get; set; }

    internal static bool IsSATWks => Instance.ActiveSession?.WorkspaceInfo?.GetType() == esriOrthoWksType.Satellite;

    private static void ProcessException(string method, Exception ex) => OrthoUtils.ProcessException(nameof(OrthoMapper), method, ex);

    private void ConnectToEvents(bool connect)
    {
      if (connect == _hooked2Events)
        return;
      if (connect)
      {
        ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
        ProjectClosedEvent.Subscribe(OnProjectClosed);
      }
      else
      {
        ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
        ProjectClosedEvent.Unsubscribe(OnProjectClosed);
      }
      _hooked2Events = connect;
    }

    // The active session follows the active map view: the session whose workflow map it shows.
    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args) =>
      ActiveSession = FindSessionByMapPath(args.IncomingView?.Map?.URI);

    // A closed project leaves no workspace open.
    private void OnProjectClosed(ProjectEventArgs args)
    {
      _sessions.Clear();
      ActiveSession = null;
    }

    // New workflow maps open in the active pane, so a map pane is made active first when another kind is.
    private static void EnsureAPrimaryViewerPaneIsTheActiveViewPane()
    {
      if (FrameworkApplication.Panes.ActivePane is IMapPane)
        return;
      (FrameworkApplication.Panes.OfType<IMapPane>().FirstOrDefault() as Pane)?.Activate();
    }

    private static OrthoMapperSession AsOrthoMapperSession(IOrthoMapperSession session) => session as OrthoMapperSession;

    private OrthoMapperSession FindSessionByMapPath(string mapPath) =>
      string.IsNullOrEmpty(mapPath) ? null :
      _sessions.Values.FirstOrDefault(s => string.Equals(s.WorkspaceInfo.GetWorkflowMapPath(), mapPath, StringComparison.OrdinalIgnoreCase));

    // The engine names a workspace in its callbacks by the workspace id.
    private OrthoMapperSession FindSessionByID(string wksId) => _sessions.Values.FirstOrDefault(s => s.WorkspaceInfo.GetID() == wksId);

    private Task RegisterSessionAsync(OrthoMapperSession session)
    {
      _sessions[session.WorkspaceInfo.GetFilePath()] = session;
      // A session opened in the active map view becomes the active session.
      if (FindSessionByMapPath(MapView.Active?.Map?.URI) == session)
        ActiveSession = session;
      return Task.CompletedTask;
    }

    private Task UnregisterSessionAsync(OrthoMapperSession session)
    {
      foreach (var key in _sessions.Where(kv => kv.Value == session).Select(kv => kv.Key).ToList())
        _sessions.Remove(key);
      if (ActiveSession == session)
        ActiveSession = null;
      return Task.CompletedTask;
    }

    internal Task ConnectLayerAsync(int repositoryID, string layerPath, bool connect) =>
      QueuedTask.Run(() => Service.ConnectLayer(repositoryID, layerPath, connect));

    internal Task<string> QueryReconProgressAsync(IOrthoMapperSession session, string jobID) =>
      QueuedTask.Run(() => Service.QueryReconProgress(session.WorkspaceInfo, jobID));

    internal Task UpdateReconStatusInfoEntitiesAsync(IOrthoMapperSession session, string reconInfo) =>
      QueuedTask.Run(() => Service.UpdateReconStatusInfoEntities(session.WorkspaceInfo, reconInfo));

    #region Remote tasks

    // A portal service is passed to a task as {"url": ...}.
    internal static string MakeServiceURI(string url) =>
      string.IsNullOrEmpty(url) ? string.Empty : OrthoUtils.ToJSONString(new Dictionary<string, object>() { { "url", url } });

    // A web address is a service; anything else is passed as {"uri": path}; nothing stays empty.
    internal static string MakeServiceOrDataPathURI(string path)
    {
      if (string.IsNullOrEmpty(path))
        return string.Empty;
      if (Uri.TryCreate(path, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
        return MakeServiceURI(path);
      return OrthoUtils.ToJSONString(new Dictionary<string, object>() { { "uri", path } });
    }

    internal static GPToolInfo CreateTaskInfo(string caption, string portalURL, esriRemoteTaskType taskType, string taskName,
      Dictionary<string, string> taskParams, Func<bool, IGPResult, Task<bool>> callback, Func<string, string> progress = null) =>
      new GPToolInfo(caption, new RemoteTaskProxy(portalURL, taskType, taskName, taskParams), callback, progress);

    internal static GPToolInfo PrepareResetImageCollectionTaskInfo(string portalURL, esriRemoteTaskType taskType, string imageCollection,
      string resetOptions, string context)
    {
      var taskParams = new Dictionary<string, string>()
      {
        { "imageCollection", MakeServiceURI(imageCollection) },
        { "resetOptions", resetOptions },
        { "context", context }
      };
      return CreateTaskInfo("ResetImageCollection", portalURL, taskType, "ResetImageCollection", taskParams, null, null);
    }

    #endregion

    #region _IOrthoMappingServiceCallback

    public void OnLogMessage(string wksId, string msg) =>
      FindSessionByID(wksId)?.LogMessages(new[] { new Tuple<GPMessageType, string>(GPMessageType.Informative, msg) });

    #endregion

    private partial class OrthoMapperSession
    {
      private static void ProcessException(string method, Exception ex) => OrthoUtils.ProcessException(nameof(OrthoMapperSession), method, ex);

      private string ImageryFolder => WorkspaceInfo.GetFolderPath(esriOrthoWksFolderType.Imagery);

      public bool IsAdjustmentRunning { get; private set; }

      public bool HasSomeAdjustmentDone => WorkspaceInfo.GetState() >= esriOrthoWksState.Adjustment_Estimated;

      Task<bool> IOrthoMapperSession.RunBlockAdjustmentAsync(bool silent) => RunBlockAdjustmentAsync(silent);

      Task<bool> IOrthoMapperSession.ExecuteGPToolsAsync(IEnumerable<GPToolInfo> toolsList, GPExecuteToolFlags flags) => ExecuteGPToolsAsync(toolsList, flags);

      public INativePropertySet GetProductProcessingParameters() =>
        WorkspaceInfo.GetProcessingParameters(esriOrthoWksProcessingParamsType.ProductProcessingParams);

      public Task SetProductProcessingParametersAsync(INativePropertySet @params) =>
        Instance.UpdateProcessingParametersAsync(this, esriOrthoWksProcessingParamsType.ProductProcessingParams, @params);

      public Task<bool> RollbackToRestorePointAsync(string name) => QueuedTask.Run(() =>
      {
        try
        {
          Service.RollbackToRestorePoint(WorkspaceInfo, name);
          return true;
        }
        catch (Exception ex)
        {
          ProcessException(nameof(RollbackToRestorePointAsync), ex);
        }
        return false;
      });

      private Task AddWorkspaceItemsAsync(esriOrthoWksState? state, esriOrthoWksItemType[] itemTypes, string[] itemPaths,
        bool[] addToMapFlags, string[] itemIDs, int bakup) =>
        Instance.AddWorkspaceItemsAsync(this, state, itemTypes, itemPaths, addToMapFlags, itemIDs, bakup);

      // Every ortho mapping task works on the workspace's image collection service.
      private Dictionary<string, string> CreateDefaultOMTaskParams() =>
        new Dictionary<string, string>() { { "imageCollection", MakeServiceURI(ImageCollectionPath) } };

      // Ortho mapping tasks run as the workspace's mapping task type (see RealityTaskType).
      private GPToolInfo CreateOMTaskInfo(string caption, string taskName, Dictionary<string, string> taskParams,
        Func<bool, IGPResult, Task<bool>> callback, Func<string, string> progress = null) =>
        CreateTaskInfo(caption, HostPortal, RealityTaskType(), taskName, taskParams, callback, progress);

      // The reconstruction tool takes its products as one ';'-separated list, e.g. "DSM;True_Ortho".
      private void AppendRealityProduct(string product, ref string products) =>
        products += (string.IsNullOrEmpty(products) ? "" : ";") + product;
    }
  }
}
