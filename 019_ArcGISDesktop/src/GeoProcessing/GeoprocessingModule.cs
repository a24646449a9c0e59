using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The geoprocessing module (esri_geoprocessing_module): holds the geoprocessing options, hands
  /// the engine's geoprocessing service to the part's classes (pushing the options the engine reads
  /// first) and answers the core's questions about the options (IGPSettingsInternal).
  /// </summary>
  public sealed partial class GeoprocessingModule : ArcGIS.Desktop.Framework.Contracts.Module, IGPSettingsInternal, IDisposable
  {
    static GeoprocessingModule _module;
    static GPOptions _GPOptions;
    static IGPService _srv;
    static readonly WeakReference<object> _bClosed = new WeakReference<object>(null);
    static int _busy;

    GPServiceSync _sync;
    List<SubscriptionToken> _subscribers;
    bool _disposed;

    /// <summary>The web and browser controls that show messages, disposed with the module.</summary>
    internal static readonly List<WeakReference<IDisposable>> _web_controls = new List<WeakReference<IDisposable>>();
    internal static readonly List<WeakReference<IDisposable>> _cef_controls = new List<WeakReference<IDisposable>>();

    /// <summary>Whether the tools can be searched by meaning (the embeddings are configured and loaded).</summary>
    internal static bool IsSemanticSearchAvailable { get; set; }

    private static UserFavorites _userFavorites;

    /// <summary>The user's favorite tools, read once from their file (none where it is missing); each change writes it again.</summary>
    internal static UserFavorites UserFavorites
    {
      get
      {
        if (_userFavorites == null)
        {
          var favorites = new UserFavorites();
          if (System.IO.File.Exists(UserFavorites.userFavoritesPath))
            favorites.FromXML(System.Xml.Linq.XDocument.Load(UserFavorites.userFavoritesPath));
          _userFavorites = favorites;
        }
        return _userFavorites;
      }
    }

    private static Favorites _projectFavorites;

    /// <summary>The project's favorite tools, made on first use.</summary>
    internal static Favorites ProjectFavorites => _projectFavorites ??= new Favorites();

    public GeoprocessingModule()
    {
      _module = this;
    }

    /// <summary>The module; null once it is disposed.</summary>
    public static GeoprocessingModule Current
    {
      get
      {
        _module ??= FrameworkApplication.FindModule("esri_geoprocessing_module") as GeoprocessingModule;
        return _module == null || _module._disposed ? null : _module;
      }
    }

    internal static IInternalCoreModule InternalCoreModule => FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

    internal static ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule;

    /// <summary>
    /// The project's geoprocessing history; null without a project. The core makes the container from the
    /// configuration when the project opens, so asking to create it finds the same one.
    /// </summary>
    internal static HistoryContainer GetHistoryContainer(bool create)
    {
      return (ArcGIS.Desktop.Core.Project.Current as IInternalProject)?.GetProjectItemContainer(HistoryContainer.ContainerKey) as HistoryContainer;
    }

    /// <summary>
    /// The project's toolboxes; null without a project. The core makes the container from the configuration when the
    /// project opens, so asking to create it finds the same one.
    /// </summary>
    internal static GeoprocessingContainer GetProjectContainer(bool create)
    {
      return (ArcGIS.Desktop.Core.Project.Current as IInternalProject)?.GetProjectItemContainer(GeoprocessingProjectItem.ContainerTypeName) as GeoprocessingContainer;
    }

    /// <summary>
    /// Before a toolbox is written: a toolbox on a cloud drive is checked out (1), or can't be (0, with the drive's
    /// message); any other needs no check-out (-1).
    /// </summary>
    internal static (int, string) TryCloudDriveCheckOut(string toolbox_path)
    {
      if (string.IsNullOrEmpty(toolbox_path) || !ArcGIS.Core.Internal.SystemCore.CloudDriveManager.IsOneDriveFile(toolbox_path))
        return (-1, null);
      return ArcGIS.Core.Internal.SystemCore.CloudDriveManager.LockFile(toolbox_path, out var message) ? (1, null) : (0, message);
    }

    /// <summary>A toolbox checked out from its cloud drive is checked in again.</summary>
    internal static void TryCloudDriveCheckIn(string toolbox_path)
    {
      ArcGIS.Core.Internal.SystemCore.CloudDriveManager.UnlockFile(toolbox_path, out _);
    }

    /// <summary>Opens the tool's page in the geoprocessing pane with the values and environments given.</summary>
    internal void openToolDialogLocal(ArcGIS.Desktop.Core.Geoprocessing.IGPItemInfo tool, IEnumerable<string> values = null,
      IEnumerable<KeyValuePair<string, string>> environments = null, bool newPane = false,
      ArcGIS.Desktop.Core.Geoprocessing.GPToolExecuteEventHandler callback = null)
    {
      if (tool == null)
        return;
      (FrameworkApplication.DockPaneManager.Find(GPDocPaneViewModel.c_id) as GPDocPaneViewModel)?
        .ShowToolPage(newPane, tool.GetPath(), tool.Title, values, environments, callback);
    }

    /// <summary>Opens the page of the tool at the path (or toolbox.tool name) given, under the title given.</summary>
    internal void openToolDialogLocal(string toolPath, string title, IEnumerable<string> values = null,
      IEnumerable<KeyValuePair<string, string>> environments = null, bool newPane = false,
      ArcGIS.Desktop.Core.Geoprocessing.GPToolExecuteEventHandler callback = null) =>
      (FrameworkApplication.DockPaneManager.Find(GPDocPaneViewModel.c_id) as GPDocPaneViewModel)?
        .ShowToolPage(newPane, toolPath, title, values, environments, callback);

    /// <summary>The URI of the feature layer selected in the active contents pane, or null.</summary>
    internal static string GetTOCSelectedFeatureLayerURI() =>
      MappingInternal?.ActiveTOC?.SelectedLayers.OfType<ArcGIS.Desktop.Mapping.FeatureLayer>().FirstOrDefault()?.URI;

    #region options
    /// <summary>The options, loaded from the profile once.</summary>
    internal static GPOptions GetOptions()
    {
      if (_GPOptions == null)
      {
        _GPOptions = new GPOptions();
        try
        {
          _GPOptions.LoadFromProfile();
        }
        catch
        {
          _GPOptions = new GPOptions(); // never left null
        }
      }
      return _GPOptions;
    }

    static ISpatialAnalystService _saService;

    /// <summary>The engine's spatial analyst service; null when the engine has none.</summary>
    internal static ISpatialAnalystService SAService => _saService ??= ServiceManager.Find<ISpatialAnalystService>();

    /// <summary>The engine's geoprocessing service; null when the engine has none.</summary>
    internal static IGPService getIGPService()
    {
      if (_srv == null)
        _srv = ServiceManager.Find<IGPService>();
      PushSettings();
      return _srv;
    }

    /// <summary>Hands the options that the engine reads to the service once they changed.</summary>
    internal static async void PushSettings()
    {
      var opt = GetOptions();
      var srv = _srv;
      if (srv == null || !opt.IsSynchronizeWithEngine)
        return;
      // Cleared first, so that a second call made while this push is queued queues no other.
      opt.IsSynchronizeWithEngine = false;
      await QueuedTask.Run(() =>
      {
        try
        {
          foreach (var (name, value) in EngineOptions(opt))
            srv.SetOption(name, value);
        }
        catch (COMException) { }
      });
    }

    /// <summary>The options marked for the engine, under the engine's names, as "true"/"false".</summary>
    internal static IEnumerable<(string name, string value)> EngineOptions(GPOptions opt)
    {
      return typeof(GPOptions).GetProperties(BindingFlags.Instance | BindingFlags.Public)
        .Select(p => (p, attribute: p.GetCustomAttribute<GPOptions.IsSynchronizeWithEngineAttribute>()))
        .Where(it => it.attribute != null && it.p.PropertyType == typeof(bool))
        .Select(it => (it.attribute.propName, (bool)it.p.GetValue(opt) ? "true" : "false"))
        .ToList();
    }
    #endregion

    #region data types
    /// <summary>A parameter data type: its name and the label the user sees.</summary>
    internal sealed record DatatypeInfo(string name, string label);

    /// <summary>The engine's parameter data types; none when the engine has no geoprocessing service.</summary>
    internal static Task<ICollection<DatatypeInfo>> QueryDatatypesAsync()
    {
      return QueuedTask.Run(() =>
      {
        var xml = getIGPService()?.QueryDatatypesInfo();
        if (string.IsNullOrEmpty(xml))
          return (ICollection<DatatypeInfo>)new List<DatatypeInfo>();
        return System.Xml.Linq.XDocument.Parse(xml).Root.Elements()
          .Select(it => new DatatypeInfo(it.Attribute("name").Value, it.Element("displayname")?.Value ?? it.Attribute("name").Value))
          .ToList();
      });
    }
    #endregion

    #region state
    internal static bool isAppClosing() => _bClosed.TryGetTarget(out _);

    /// <summary>Whether the geoprocessing thread is running a tool.</summary>
    internal static bool IsGPThreadBusy() => Volatile.Read(ref _busy) > 0;

    /// <summary>Marks the geoprocessing thread busy (or free again) and tells the subscribers.</summary>
    internal static void SetGPThreadBusy(bool busy)
    {
      var count = busy ? Interlocked.Increment(ref _busy) : Interlocked.Decrement(ref _busy);
      if ((busy && count == 1) || (!busy && count == 0))
        GPThreadBusyEvent.Publish(busy);
    }
    #endregion

    #region Module
    protected override bool Initialize()
    {
      _subscribers ??= new List<SubscriptionToken>
      {
        ApplicationClosingEvent.Subscribe(OnApplicationClosing, false)
      };
      var srv = getIGPService();
      if (srv != null)
      {
        _sync = new GPServiceSync();
        _sync.connect(srv);
      }
      return base.Initialize();
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();
      Dispose();
    }

    static Task OnApplicationClosing(CancelEventArgs e)
    {
      _bClosed.SetTarget(e);
      return Task.CompletedTask;
    }

    public void Dispose()
    {
      if (_disposed)
        return;
      _disposed = true;
      _sync?.disconnect();
      _sync = null;
      if (_subscribers != null)
      {
        foreach (var token in _subscribers)
          ApplicationClosingEvent.Unsubscribe(token);
        _subscribers = null;
      }
      foreach (var control in _web_controls.Concat(_cef_controls).ToList())
      {
        if (control.TryGetTarget(out var target))
          target.Dispose();
      }
      _web_controls.Clear();
      _cef_controls.Clear();
    }
    #endregion

    #region IGPSettingsInternal
    bool IGPSettingsInternal.OverwriteExistingDatasets => GetOptions().OverWriteOutput;
    bool IGPSettingsInternal.RemoveOverwrittenLayers => GetOptions().RemoveOverwrittenLayers;
    bool IGPSettingsInternal.AddOutputDatasetsToOpenMap => GetOptions().AddOutputsToMap;
    bool IGPSettingsInternal.DisplayDisabledParameters => GetOptions().DisplayDisabledParams;
    bool IGPSettingsInternal.EnableUndoOn => GetOptions().EnableUndo;
    bool IGPSettingsInternal.DisplayShortedDataPaths => GetOptions().ShortenedDataPath;
    bool IGPSettingsInternal.AnalyzeScriptsAndModels => GetOptions().AnalysisForPro;
    bool IGPSettingsInternal.AutoOpenMessagesWindow => GetOptions().AutoOpenDetails;
    bool IGPSettingsInternal.WriteGPOperationsToHistory => GetOptions().AddHistoryItem;
    bool IGPSettingsInternal.WriteGPOperationsToLog => GetOptions().LogOperations;
    bool IGPSettingsInternal.WriteGPOperationsToDataset => GetOptions().LogLineage;
    bool IGPSettingsInternal.AddToTopOfMapContents => GetOptions().AddToTopOfMapContents;
    bool IGPSettingsInternal.ShowNotificationOnToolCompletion => GetOptions().ShowToastNotification;
    bool IGPSettingsInternal.ShowProjectionTransformationMessages => GetOptions().MessageLevel_ProjectionTransformation;
    bool IGPSettingsInternal.ShowCommandSyntaxMessages => GetOptions().MessageLevel_CommandSyntax;
    bool IGPSettingsInternal.ShowDiagnosticMessages => GetOptions().MessageLevel_Diagnostics;

    /// <summary>
    /// The core names an option by its settings name (OverwriteOutput, AddOutputsToMap, ...) or,
    /// for the message levels, by its property name; an option that the engine reads is pushed.
    /// </summary>
    void IGPSettingsInternal.SetOption(string optionName, bool optionValue)
    {
      var property = typeof(GPOptions).GetProperties(BindingFlags.Instance | BindingFlags.Public)
        .FirstOrDefault(p => p.GetCustomAttribute<GPOptions.SettingsNameAttribute>()?.propName == optionName)?.Name ?? optionName;
      var options = GetOptions();
      options.SaveOptionToProfile(property, optionValue);
      if (options.IsSynchronizeWithEngine)
        PushSettings();
    }
    #endregion
  }
}
