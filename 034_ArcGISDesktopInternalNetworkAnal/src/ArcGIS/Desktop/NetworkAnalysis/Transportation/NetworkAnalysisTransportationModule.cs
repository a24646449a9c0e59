/*
 * Connects the desktop network analysis UI to a native transportation service and keeps analysis
 * state in step with the open project. The framework creates this module once, and its constructor
 * records that instance as the singleton. Initialize captures the connection-data manager and the
 * analysis context, then subscribes to application events and, if a project is open, to project
 * events. Most static wrappers move the native call onto the queued worker thread and turn layer,
 * map and project objects into numeric IDs or URIs. They convert interop results into managed
 * structs and either map COM error codes to managed exceptions or log failures and return
 * defaults. Event handlers and two native callbacks refresh the stored connection data and the
 * analysis context when layers, selections, maps or solver settings change; Uninitialize disposes
 * the shared state and removes every subscription.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.NA;
using NAClassType = ArcGIS.Desktop.Mapping.NA.NAClassType;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using static ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Licensing;
using static ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.NARelatedChildDefinitionFilters;

namespace ArcGIS.Desktop.NetworkAnalysis.Transportation
{
  /// <summary>
  /// One instance per process. It implements the two sync interfaces so the native services can
  /// call back into it after Advise has registered it, through OnUpdatedSolverProperties and
  /// OnLayerRenderersChanged.
  /// </summary>
  internal sealed class NetworkAnalysisTransportationModule : ArcGIS.Desktop.Framework.Contracts.Module,
    ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.INetworkAnalysisTransportationServiceSync,
    ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.INetworkDatasetLayerSync
  {
    /// <summary>
    /// COM error codes that TranslateException recognises. Each one selects a resource message, an
    /// exception type, or both.
    /// </summary>
    private const int E_FORBIDDEN = -2147180029;
    private const int E_LABELCLASSES_FORBIDDEN = -2147180028;
    /// <summary>
    /// Maps to NAServiceNOOPException in TranslateException. It has no default message, so the text
    /// is the additional message or the COM message.
    /// </summary>
    private const int NON_FATAL_SERVICE_EXCEPTION = -2147180030;
    /// <summary>
    /// The five symbology codes below each have their own resource message, and all five produce
    /// NetworkDatasetLayerSymbologyPropertiesException.
    /// </summary>
    private const int QuerySymbologyTravelModeContextInvalidArgumentErrorHResult = -2147179871;
    private const int UpdateSymbologyTravelModeContextInvalidArgumentErrorHResult = -2147179870;
    private const int UpdateRendererTypeInvalidArgumentErrorHResult = -2147179869;
    private const int ReplaceRendererInvalidArgumentErrorHResult = -2147179868;
    private const int RendererMismatchedTypeErrorHResult = -2147179867;
    /// <summary>
    /// Maps to OperationCanceledException, both in TranslateException and in
    /// UndoRedoSetSolverPropertyOperationAsync.
    /// </summary>
    private const int CancelErrorHResult = -2147467260;
    /// <summary>
    /// Upper bound that GetSuggestedCMDIDs checks its result against. A larger or empty result is
    /// only logged; the array is never truncated.
    /// </summary>
    private const int MAX_DAML_CMDIDS_PER_BUTTON_GROUP = 5;

    /// <summary>
    /// A non-null token means the matching event is subscribed. Most subscriptions use ??= so a
    /// repeated subscribe call does not add a second handler, and every unsubscribe path sets the
    /// token back to null.
    /// </summary>
    private SubscriptionToken _onSelectionChagedToken;
    private SubscriptionToken _onLayersAddedToken;
    private SubscriptionToken _onLayersRemovedToken;
    private SubscriptionToken _onProjectOpenedToken;
    private SubscriptionToken _onProjectClosingToken;
    private SubscriptionToken _onProjectCloseCanceledToken;
    private SubscriptionToken _onProjectClosedToken;
    private SubscriptionToken _onActivePaneChangedToken;
    private SubscriptionToken _onActiveMapChangedToken;
    private SubscriptionToken _onMapMemberPropertiesChangedToken;
    private SubscriptionToken _onLayerSolverChangedToken;
    private SubscriptionToken _onActiveNetworkConnectionDataChangedToken;
    private SubscriptionToken _onPortalConnectionRemovedToken;
    private SubscriptionToken _onPortalAvailableStateEventToken;
    private SubscriptionToken _onPortalSignedOnEventToken;

    /// <summary>
    /// These keep the exact collection instances that got a CollectionChanged handler, so the same
    /// instances can be detached later even if the active table of contents has changed since.
    /// </summary>
    private INotifyCollectionChanged _notifyCollectionLayerSelectionChanged;
    private INotifyCollectionChanged _notifyCollectionStandaloneTableSelectionChanged;

    /// <summary>
    /// Set by the constructor and cleared by Uninitialize. The Singleton getter falls back to a
    /// module lookup when it is null.
    /// </summary>
    private static NetworkAnalysisTransportationModule _this = null;

    /// <summary>
    /// Filled lazily by NativeService on first access.
    /// </summary>
    private INetworkAnalysisTransportationService _nativeService = null;
    /// <summary>
    /// Shared by all callers through the static Commands property and created on first use.
    /// </summary>
    private static Commands _DAML_commands = null;

    private NDDataSourceConnectionsManager _ndSourceConnectionsMgr = null;
    private AnalysisContext _analysisContext = null;

    /// <summary>
    /// Cached by the GPModule property after the first lookup.
    /// </summary>
    private Module _gpModule = null;

    /// <summary>
    /// Throws on a second construction while an instance is registered, which enforces one module
    /// instance at a time.
    /// </summary>
    internal NetworkAnalysisTransportationModule()
    {
      if (_this is not null)
      {
        throw new InvalidOperationException(string.Format(CommandsRes.Singleton_DuplicateInstanceErrorFormat1ArgClassName, GetType().Name));
      }
      // Registering here means the Singleton getter normally returns this field without a module
      // lookup.
      _this = this;
    }

    /// <summary>
    /// The shared managers are captured before any event is subscribed, so handlers that read
    /// NetworkConnectionDataContainer or AnalysisContext never see them unset while this module is
    /// initialised.
    /// </summary>
    protected override bool Initialize()
    {
      base.Initialize();
      Trace.WriteLine("NetworkAnalysisTransportationModule.Initialize()");
      _ndSourceConnectionsMgr = NDDataSourceConnectionsManager.Current;
      _analysisContext = AnalysisContext.Current;
      // Touching the getter runs the geoprocessing module lookup now and caches the result in
      // _gpModule, instead of waiting for first use.
      _ = GPModule;
      // Registers this module with the native service for callbacks and subscribes to selection,
      // layer, project and portal events, in that order.
      ManageSubscriptionsToActiveElraVoProcessEvents(true);
      // A project that is already open when the module initialises gets its project-level
      // subscriptions here. OnProjectOpened covers projects opened later.
      if (Project.Current is not null)
      {
        ManageSubscriptionsToActiveProjectEvents(true);
      }
      return true;
    }

    /// <summary>
    /// Disposes the shared managers before unsubscribing, then clears the singleton so a later
    /// instance can pass the constructor check.
    /// </summary>
    protected override void Uninitialize()
    {
      Trace.WriteLine("NetworkAnalysisTransportationModule.Uninitialize()");
      base.Uninitialize();
      if (_ndSourceConnectionsMgr is not null)
      {
        _ndSourceConnectionsMgr.Dispose();
        _ndSourceConnectionsMgr = null;
      }
      if (_analysisContext is not null)
      {
        _analysisContext.Dispose();
        _analysisContext = null;
      }
      // Project-level events are released before the application-level ones, which is the reverse
      // of the order Initialize uses.
      ManageSubscriptionsToActiveProjectEvents(false);
      ManageSubscriptionsToActiveElraVoProcessEvents(false);
      _this = null;
    }

    /// <summary>
    /// Retrieve the singleton instance to this module here
    /// </summary>
    internal static NetworkAnalysisTransportationModule Singleton
    {
      // Returns the registered instance. Otherwise it looks the module up by its DAML ID and
      // caches the result. The as-cast yields null if the ID resolves to a different type, and
      // then the next access looks it up again.
      get
      {
        return _this ??= FrameworkApplication.FindModule(
                  "esri_networkanalysis_transportation_module") as NetworkAnalysisTransportationModule;
      }
    }

    /// <summary>The module's instance (Singleton), under the name the data source dialog asks for.</summary>
    internal static NetworkAnalysisTransportationModule Current => Singleton;

    /// <summary>
    /// The ??= stores whatever Find returns, including null, so a failed lookup is retried on the
    /// next access.
    /// </summary>
    internal INetworkAnalysisTransportationService NativeService
    {
      get { return (_nativeService ??= ServiceManager.Find<INetworkAnalysisTransportationService>()); }
    }

    /// <summary>
    /// Unlike NativeService, this and the next two accessors look the module up on every access.
    /// They yield null when the module is absent or does not implement the interface.
    /// </summary>
    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    internal static IMappingSettingsInternal MapSettings => FrameworkApplication.FindModule("esri_mapping") as IMappingSettingsInternal;

    internal static IInternalCoreModule CoreInternal => FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

    internal static Commands Commands => _DAML_commands ??= new Commands();

    /// <summary>
    /// Builds the exception in two passes: the first switch picks a resource message for the code,
    /// and the second picks the exception type. Example: E_FORBIDDEN with additional message "X"
    /// gives NetworkAnalystLayerSymbologyPropertiesException with text "&lt;resource&gt; [X]".
    /// CancelErrorHResult with no additional message has no resource text and becomes
    /// OperationCanceledException carrying ex.Message.
    /// </summary>
    internal static Exception TranslateException(COMException ex, string additionalMessage = null)
    {
      string defaultMessage;
      switch (ex.ErrorCode)
      {
        case E_FORBIDDEN:
          defaultMessage = NetworkAnalystLayerRendererRes.Exception_SubRenderers;
          break;
        case E_LABELCLASSES_FORBIDDEN:
          defaultMessage = NetworkAnalystLayerRendererRes.Exception_LabelClassCollections;
          break;
        case QuerySymbologyTravelModeContextInvalidArgumentErrorHResult:
          defaultMessage = NetworkDatasetLayerRendererRes.Exception_QuerySymbologyTravelMode_InvalidArg;
          break;
        case UpdateSymbologyTravelModeContextInvalidArgumentErrorHResult:
          defaultMessage = NetworkDatasetLayerRendererRes.Exception_UpdateSymbologyTravelMode_InvalidArg;
          break;
        case UpdateRendererTypeInvalidArgumentErrorHResult:
          defaultMessage = NetworkDatasetLayerRendererRes.Exception_UpdateRendererType_InvalidArg;
          break;
        case ReplaceRendererInvalidArgumentErrorHResult:
          defaultMessage = NetworkDatasetLayerRendererRes.Exception_ReplaceRenderer_InvalidArg;
          break;
        case RendererMismatchedTypeErrorHResult:
          defaultMessage = NetworkDatasetLayerRendererRes.Exception_ReplaceRenderer_MismatchedType;
          break;
        default:
          defaultMessage = string.Empty;
          break;
      }
      // The message rules are: resource plus bracketed additional text when both exist; either one
      // alone when only that one exists; and the COM message when neither exists.
      bool isDefaultMsgDefined = !string.IsNullOrEmpty(defaultMessage);
      bool isAdditionalDefined = !string.IsNullOrEmpty(additionalMessage);
      string msg = isDefaultMsgDefined
                      ? (isAdditionalDefined
                          ? defaultMessage + @" [" + additionalMessage + @"]"
                          : defaultMessage)
                      : (isAdditionalDefined
                          ? additionalMessage
                          : ex.Message
                        );

      // CancelErrorHResult and NON_FATAL_SERVICE_EXCEPTION reach this switch with no resource
      // message, so their text always comes from the additional message or from ex.Message.
      switch (ex.ErrorCode)
      {
        case E_FORBIDDEN:
          return new NetworkAnalystLayerSymbologyPropertiesException(msg, ex);
        case E_LABELCLASSES_FORBIDDEN:
          return new NetworkAnalystLayerSymbologyPropertiesException(msg, ex);
        case QuerySymbologyTravelModeContextInvalidArgumentErrorHResult:
          return new NetworkDatasetLayerSymbologyPropertiesException(msg, ex);
        case UpdateSymbologyTravelModeContextInvalidArgumentErrorHResult:
          return new NetworkDatasetLayerSymbologyPropertiesException(msg, ex);
        case UpdateRendererTypeInvalidArgumentErrorHResult:
          return new NetworkDatasetLayerSymbologyPropertiesException(msg, ex);
        case ReplaceRendererInvalidArgumentErrorHResult:
          return new NetworkDatasetLayerSymbologyPropertiesException(msg, ex);
        case RendererMismatchedTypeErrorHResult:
          return new NetworkDatasetLayerSymbologyPropertiesException(msg, ex);
        case CancelErrorHResult:
          return new OperationCanceledException(msg, ex);
        case NON_FATAL_SERVICE_EXCEPTION:
          return new NAServiceNOOPException(msg, ex);
        // Every unrecognised code, including the symbology and forbidden codes' neighbours,
        // becomes NAServiceGeneralException with the composed message and the COM exception as
        // inner.
        default:
          return new NAServiceGeneralException(msg, ex);
      }
    }

    /// <summary>
    /// Reads the singleton's field, which is null before Initialize and after Uninitialize. Callers
    /// then get null rather than an exception.
    /// </summary>
    internal static NDDataSourceConnectionsManager NetworkConnectionDataContainer => Singleton._ndSourceConnectionsMgr;

    internal static AnalysisContext AnalysisContext => Singleton._analysisContext;

    internal static NATaskGroupContext NATaskGroupContext => NATaskGroupContext.Current;

    internal static NDSourceConnections NDSourceConnections => NDSourceConnections.Current;

    private static NATaskItems _naTaskItems;

    /// <summary>
    /// Static and lazily created, and Uninitialize never resets it, so it lives for the process.
    /// </summary>
    internal static NATaskItems NATaskItems => _naTaskItems ??= new NATaskItems();

    internal static Module GPModule => Singleton._gpModule ??= FrameworkApplication.FindModule("esri_geoprocessing_module");
    /// <summary>
    /// A blank path returns a result built with true at once, without queueing. Otherwise the
    /// native lookup runs on the queued thread, and any exception there yields the result built
    /// with false. Callers can therefore tell a blank path from a failed lookup.
    /// </summary>
    internal static Task<NDDatasetValidationData>
      GetNetworkDatasetValidationDataFromNetworkDataSourcePathAsync(
        string networkDatasetPath, Progressor progressor)
    {
      // Built on the calling thread before queueing, so the catch block only returns an existing
      // value.
      NDDatasetValidationData defaultResult = NAStructFactory.NDDatasetValidationDataFactory(false);
      if (string.IsNullOrWhiteSpace(networkDatasetPath))
      {
        return Task.FromResult(NAStructFactory.NDDatasetValidationDataFactory(true));
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNetworkDatasetValidationDataFromNetworkDatasetPath(
            networkDatasetPath,
            out string networkDatasetDescription,
            out string serviceUrl,
            out INDXNetworkDataSourceConnectionInterop indxConnectionInterop,
            out bool defaultTravelModeExists);
          // The native out values are packaged into managed validation data together with the
          // converted connection.
          NDDataSourceConnectionData dscd = NAStructFactory.NDDataSourceConnectionDataFactory(indxConnectionInterop);
          return NAStructFactory.NDDatasetValidationDataFactory(
            networkDatasetDescription,
            serviceUrl,
            dscd,
            defaultTravelModeExists);
        }
        catch
        {
          return defaultResult;
        }
      }, progressor);
    }

    /// <summary>
    /// Negative project or map IDs short-circuit to the same failure shape the catch returns: null
    /// connections, -1 for both match counts and a None match type.
    /// </summary>
    internal static Task<NDDataSourceConnectionDatasQueryResult>
      GetNDDataSourceConnectionDatasAsync(
        int projectID, int mapID, int contextLayerID, int[] layerIDs, bool searchServices,
        NDDataSourceMatchType inputDefaultMatchType, NDDataSourceConnectionData dscdInputDefault, Progressor progressor)
    {
      if (projectID < 0 || mapID < 0)
        return Task.FromResult(NAStructFactory.NDDataSourceConnectionDatasQueryResultFactory(null, -1, -1, NDDataSourceMatchType.None));

      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNDDataSourceConnectionDatas(
            projectID, mapID, contextLayerID, layerIDs, searchServices,
            inputDefaultMatchType, ref dscdInputDefault,
            out INDXNetworkDataSourceConnectionInterop[] indxConnectionInterops, out int layersDAMatched,
            out int layersDAMatchWithPF, out NDDataSourceMatchType outputActualMatchType);
          // A null interop array becomes an empty array. A successful result therefore never
          // carries null connections, which leaves null to signal failure.
          NDDataSourceConnectionData[] dscds =
            indxConnectionInterops?.Select(interop => NAStructFactory.NDDataSourceConnectionDataFactory(interop)).ToArray();
          dscds ??= [];
          return NAStructFactory.NDDataSourceConnectionDatasQueryResultFactory(dscds, layersDAMatched,
            layersDAMatchWithPF, outputActualMatchType);
        }
        catch
        {
          return NAStructFactory.NDDataSourceConnectionDatasQueryResultFactory(null, -1, -1, NDDataSourceMatchType.None);
        }
      }, progressor);
    }

    /// <summary>
    /// Only network layers that the map reports as valid are returned.
    /// </summary>
    internal static IEnumerable<Layer> FindTransportationNetworkLayers(Map map)
      => map.GetNetworkLayers(onlyValidNetworkLayers: true);

    internal static Task<NDSourceConnectionDatasQueryResult>
      GetNDSourceConnectionDatasAsync(int projectID, int mapID, int[] layerIDs, bool searchServices,
        NDSourceConnectionData ndscdInputDefault, string[] networkDatasetXMLConnections, string[] projectUrls,
        Progressor progressor)
    {
      // One failure object serves both the early return for negative IDs and the catch, so both
      // cases return the same instance.
      var failed = new NDSourceConnectionDatasQueryResult { NDSCDs = null, ActivePortalIndex = -1, DefaultIndex = -1 };
      if (projectID < 0 || mapID < 0)
        return Task.FromResult(failed);

      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNDSourceConnectionDatas(projectID, mapID, layerIDs, searchServices,
            ref ndscdInputDefault, networkDatasetXMLConnections, projectUrls,
            out NDSourceConnectionData[] ndscds, out int activePortalIndex, out int defaultIndex);
          // A null array from the native call becomes an empty one, keeping null for the failure
          // case only. The two indexes are passed through unchanged.
          return new NDSourceConnectionDatasQueryResult
          {
            NDSCDs = ndscds ?? [],
            ActivePortalIndex = activePortalIndex,
            DefaultIndex = defaultIndex
          };
        }
        catch
        {
          return failed;
        }
      }, progressor);
    }

    /// <summary>
    /// Retrieves solve types for which the input/target <see cref="NDDataSourceConnectionModel"/> produces full transportation results.
    /// </summary>
    /// <remarks>
    /// This defines the full or target methods as opposed to the pseudo solve type.
    /// </remarks>
    /// <param name="dscm"></param>
    /// <param name="progressor"></param>
    /// <returns></returns>
    internal static Task<NASolveType[]> GetSupportedSolveTypesAsync(NDDataSourceConnectionModel dscm, Progressor progressor)
    {
      // There are three outcomes. A null model, or data the manager says cannot be used as a GP
      // source, returns an empty array. A service source asks the native service for the portal's
      // authorised solve types on the queued thread. A local source returns the concrete solve
      // types directly.
      var supportedSolveTypes = Array.Empty<NASolveType>();
      string[] combinedServiceUrlAndToolNames = [];
      NAServiceConfigureCapabilityFlag[] serviceConfigureCapabilityFlags = [];

      if (dscm != null && NDDataSourceConnectionsManager.SupportsGPNDSourceParameterUsage(dscm.Data))
      {
        if (dscm.UsesService)
        {
          return QueuedTask.Run(() =>
          {
            // The service-url and capability-flag out values are filled but dropped; only the
            // solve types reach the caller.
            Singleton.NativeService.GetAuthorizedAndConfiguredPortalAnalysisCapabilities(
              dscm.Data.PortalUrl,
              false,
              out supportedSolveTypes,
              out combinedServiceUrlAndToolNames,
              out serviceConfigureCapabilityFlags);
            // Returning a completed task lets the queued delegate's result unwrap to the
            // solve-type array itself.
            return Task.FromResult(supportedSolveTypes);
          }, progressor);
        }
        else
        {
          supportedSolveTypes = LayerHelperExtensions.GetConcreteSolveTypes();
        }
      }
      return Task.FromResult(supportedSolveTypes);
    }

    /// <summary>
    /// A wrapper over the com method with the same name.
    /// Only call this method on a portal connection changed/removed/account signin event.
    /// </summary>
    /// <param name="portalUrl"></param>
    internal static Task PortalStatusChangedAsync(string portalUrl)
    {
      // Exceptions from the native reset are not caught here, so they fault the returned task.
      return QueuedTask.Run(() =>
      {
        Singleton.NativeService.ResetAuthorizedAndConfiguredPortalAnalysisCapabilities(portalUrl);
        return Task.CompletedTask;
      });
    }

    /// <summary>
    /// A null model falls back to -1 IDs, freshly built connection data and an empty description in
    /// the group layer name. The returned string is the new layer's URI, or empty on failure.
    /// </summary>
    internal static Task<string> AddGroupLayerOfNetworkDataSourcesAsync(NDDataSourceConnectionModel dscm)
    {
      int projectID = dscm?.ProjectID ?? -1;
      int mapID = dscm?.MapID ?? -1;
      var dscdInput = dscm?.Data ?? NAStructFactory.NDDataSourceConnectionDataFactory();

      // The description and the formatted name are computed on the calling thread. Only the native
      // add runs on the queued thread.
      var networkDescription = dscm?.QueryStandaloneSingleLineDescription(verbose: false) ?? string.Empty;
      var groupLayerName = string.Format(CommandsRes.GroupLayerOfNetworkDataSourcesNameFormat1Arg, networkDescription);
      return QueuedTask.Run(() =>
      {
        var groupLayerURI = string.Empty;
        try
        {
          // Using effective matching with force on - To always make a created group layers' datasource match its children
          groupLayerURI = Singleton.NativeService.AddGroupLayerOfNetworkDataSources(
            projectID, mapID, ref dscdInput,
            true, groupLayerName);
        }
        catch (Exception exc)
        {
          groupLayerURI = string.Empty;
          // Failures are logged and turned into an empty URI, so the returned task never faults.
          NAStringExtensions.SafeLogError(nameof(AddGroupLayerOfNetworkDataSourcesAsync), exc);
        }
        return groupLayerURI;
      });
    }

    /// <summary>
    /// Runs synchronously on the calling thread and returns nothing to await.
    /// </summary>
    internal static void AddRouteReportAsync(NetworkAnalystLayer naLayer)
    {
      ReportUtilities.CreateRouteReport(naLayer);
    }

    /// <summary>
    /// Sends the layers' URIs to the native service and receives four arrays that run parallel to
    /// those paths. From them it builds a usage-type map, two path sets for flagged states and one
    /// props record per layer. On any exception it logs the error and returns whatever was assigned
    /// so far; every part is null if the failure came first.
    /// </summary>
    internal static Task<(NetworkQueryPropsData[] arrNetworkQueryPropsDatas, Dictionary<string, NASynchronizeUsageType> synchronizeUsageTypeByLayerPath,
            HashSet<string> indeterminateLayerPaths, HashSet<string> changedSynchronizationLayerPaths)>
      QueryNetworkQueryPropsDatasFromNALayersAsync(Project project, Map map, Layer[] layers)
    {
      return QueuedTask.Run(() =>
      {
        NetworkQueryPropsData[] arrNQPDs = null;
        Dictionary<string, NASynchronizeUsageType> synchronizeUsageTypeByLayerPath = null;
        HashSet<string> indeterminateLayerPaths = null;
        HashSet<string> changedSynchronizationLayerPaths = null;
        try
        {
          // A null project or map becomes -1. The null-conditional on the cast keeps a null map
          // from throwing.
          int projectID = project is not null ? project.GetID() : -1;
          int mapID = ((IInternalMap)map)?.ID ?? -1;
          // A null layers array throws here, so all four results come back null after logging.
          var layerPaths = layers.Select(lyr => lyr.URI).ToArray();
          Singleton.NativeService.QueryNDXQueryContextInteropsFromNALayers(
            projectID, mapID, layerPaths,
            out INDXQueryContextInterop[] arrNDXs,
            out short[] arrSynchronizeUsageTypes, out short[] arrTempStates, out short[] arrChangedStates);
          // Zip pairs by index and stops at the shorter sequence, so extra native entries or extra
          // paths are dropped silently.
          var lyrPathsSynchronicities = layerPaths.Zip(arrSynchronizeUsageTypes);
          var lyrPathsTempStates = layerPaths.Zip(arrTempStates);
          var lyrPathsChangedStates = layerPaths.Zip(arrChangedStates);
          // ToDictionary throws on a repeated layer URI. The catch then returns this method's
          // tuple with every part still null, because the dictionary is the first part assigned.
          synchronizeUsageTypeByLayerPath = lyrPathsSynchronicities.ToDictionary(
                                            x => x.Item1,
                                            x => (NASynchronizeUsageType)x.Item2);

          // Any nonzero state flag marks the path. Example: paths [a, b] with changed states [0,
          // 3] give the set {b}, and temp states [1, 0] give the indeterminate set {a}.
          changedSynchronizationLayerPaths = new HashSet<string>(lyrPathsChangedStates.Where(pair => pair.Item2 != 0).Select(pair => pair.Item1));
          indeterminateLayerPaths = new HashSet<string>(lyrPathsTempStates.Where(pair => pair.Item2 != 0).Select(pair => pair.Item1));
          // Each props record takes its usage type from the dictionary by its own path, so the
          // records stay aligned with the paths even though the query contexts come from a
          // separate array.
          arrNQPDs = layerPaths.Zip(arrNDXs).Select((pairLayerPathAndQueryContext) =>
                                   new NetworkQueryPropsData(
                                         synchronizeUsageTypeByLayerPath[pairLayerPathAndQueryContext.Item1],
                                          pairLayerPathAndQueryContext.Item2,
                                          pairLayerPathAndQueryContext.Item1)).ToArray();
        }
        catch (Exception exc)
        {
          NAStringExtensions.SafeLogError(nameof(QueryNetworkQueryPropsDatasFromNALayersAsync), exc);
        }
        return (arrNQPDs, synchronizeUsageTypeByLayerPath, indeterminateLayerPaths, changedSynchronizationLayerPaths);
      });
    }

    /// <summary>
    /// Queries network dataset elements by location.
    /// </summary>
    /// <remarks>
    /// When <paramref name="dscm.UsesService"/> is false,
    /// the incoming <paramref name="nqpd"/> is complete AND is not null.
    /// </remarks>
    /// <param name="nqpd"></param>
    /// <param name="project"></param>
    /// <param name="mapView"></param>
    /// <param name="dscm">A network connection data interface that has a portal url or network dataset path.</param>
    /// <param name="queryGeometry"></param>
    /// <returns></returns>
    internal static Task<(NetworkDatasetElement[] arrElements, int elementCount, NDElementType queryShapeEltType, long elementLimit, NetworkQueryResultsTimeStampData postQueryTimeStampData)>
      QueryNetworkDatasetElementsByLocationAsync(Project project,
                                   MapView mapView,
                                   NDDataSourceConnectionModel dscm,
                                   NetworkQueryPropsData nqpd,
                                   NetworkSchemaQueryContextModel schemaQueryCtxtModel,
                                   Geometry queryGeometry)
    {
      // Runs only for a local data source that has data. A missing model, missing data or a
      // service source returns empty elements, zero count, Undefined type, limit -1 and the
      // default time stamp, with no native call.
      return QueuedTask.Run(() =>
      {
        var arrElements = Array.Empty<NetworkDatasetElement>();
        var elementCount = 0;
        var queryShapeEltType = NDElementType.Undefined;
        long elementLimit = -1;
        NetworkQueryResultsTimeStampData postQueryTimeStampData = NetworkQueryResultsTimeStampData.DefaultFactory;
        try
        {
          if (!(dscm?.HasData ?? false) || dscm.UsesService)
          {
            return (arrElements, elementCount, queryShapeEltType, elementLimit, postQueryTimeStampData);
          }

          // Missing project, map view or map becomes -1, and so does the viewer ID when mapView is
          // null.
          int projectID = project is not null ? project.GetID() : -1;
          int mapID = mapView?.Map is Map map ? ((IInternalMap)map).ID : -1;
          int viewerId = ((IMapViewInternal)mapView)?.ViewerID ?? -1;
          // The using declaration disposes the native geometry wrapper when the lambda exits,
          // after the native call has used the handle.
          using var coreEsriObjects = Interop.CreateCoreObjectsBaseFromGeometry(queryGeometry);
          IntPtr geomPtr = Interop.GetHandle(coreEsriObjects);
          // The interop copy of the props goes in by ref, and the native call may update it. The
          // time stamp below is read from that updated copy, not from nqpd.
          var inputNQPD = nqpd.InteropFactory(true);
          Singleton.NativeService.QueryNetworkDatasetElementsByLocation(projectID, mapID, viewerId, dscm.Data,
                                                                        ref inputNQPD, geomPtr,
                                                                        out string[] arrElementsJSON, out int elementsCount,
                                                                        out queryShapeEltType, out elementLimit);
          postQueryTimeStampData = new NetworkQueryResultsTimeStampData(inputNQPD);
          (arrElements, int validCountOfElements)
            = NetworkDatasetElement.BuildNetworkDatasetElementsArray(arrElementsJSON, elementsCount,
                                                                     schemaQueryCtxtModel, true);
          // The returned count is the count of elements the builder accepted, not the raw count
          // from the native call.
          return (arrElements, validCountOfElements, queryShapeEltType, elementLimit, postQueryTimeStampData);
        }
        catch (Exception exc)
        {
          NAStringExtensions.SafeLogError(nameof(QueryNetworkDatasetElementsByLocationAsync), exc);
        }
        // Reached only after an exception. If the failure came after the native call, the shape
        // type, limit and time stamp keep the values that call produced, while the elements stay
        // empty and the count stays zero.
        return (arrElements, elementCount, queryShapeEltType, elementLimit, postQueryTimeStampData);

      });
    }

    /// <summary>
    /// Queries the attribute values pertaining to newly completely added <paramref name="nqpd"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// When <paramref name="dscm.UsesService"/> is false,
    /// the incoming <paramref name="nqpd"/> is complete AND is not null.
    /// </para>
    /// <para>
    /// If <paramref name="dscm.UsesService"/> is false,
    /// You will get back the same network dataset elements
    /// with newly added <paramref name="nqpd"/> values specified.
    /// </para>
    /// </remarks>
    /// <param name="project"></param>
    /// <param name="mapView"></param>
    /// <param name="dscm">A network connection data interface that has a portal url or network dataset path.</param>
    /// <returns></returns>
    internal static Task<(NetworkDatasetElement[] arrElements, int elementCount, NetworkQueryResultsTimeStampData postQueryTimeStampData)>
      QueryNetworkDatasetElementsByElementIDsAsync(Project project,
                                    MapView mapView,
                                    NDDataSourceConnectionModel dscm,
                                    NetworkQueryPropsData nqpd,
                                    NetworkSchemaQueryContextModel schemaQueryCtxtModel,
                                    Dictionary<NDElementType, long[]> dPrimaryEIDsByEltType)
    {
      // Follows the same pattern as the by-location query, but with element IDs grouped by type
      // instead of a geometry. A service source or missing data returns empty elements, zero and
      // the default time stamp.
      return QueuedTask.Run(() =>
      {
        var argsNDElements = Array.Empty<NetworkDatasetElement>();
        var elementCount = 0;
        NetworkQueryResultsTimeStampData preQueryTimeStampData = NetworkQueryResultsTimeStampData.DefaultFactory;
        try
        {
          if (!(dscm?.HasData ?? false) || dscm.UsesService)
          {
            return (argsNDElements, elementCount, preQueryTimeStampData);
          }

          int projectID = project is not null ? project.GetID() : -1;
          int mapID = mapView?.Map is Map map ? ((IInternalMap)map).ID : -1;
          int viewerId = ((IMapViewInternal)mapView)?.ViewerID ?? -1;
          // The ID map is split into edge, junction and turn arrays inside the try, so a failure
          // while splitting is logged and yields the empty defaults.
          NetworkDatasetElement.SplitIntoEIDsByEltType(dPrimaryEIDsByEltType, out var edgeEIDs, out var jctEIDs, out var trnEIDs);
          var inputNQPD = nqpd.InteropFactory(true);
          Singleton.NativeService.QueryNetworkDatasetElementsByElementIDs(projectID, mapID, viewerId, dscm.Data,
                                                                          ref inputNQPD,
                                                                          edgeEIDs, jctEIDs, trnEIDs,
                                                                          out string[] arrElementsJSON, out int elementsCount);
          // The time stamp is read from the by-ref props after the native call has updated them.
          var queriedTimeStampData = new NetworkQueryResultsTimeStampData(inputNQPD);
          (var validArgsNDElements, int validCountOfArgsNDElements)
           = NetworkDatasetElement.BuildNetworkDatasetElementsArray(arrElementsJSON, elementsCount,
                                                                    schemaQueryCtxtModel, true);
          return (validArgsNDElements, validCountOfArgsNDElements, queriedTimeStampData);
        }
        catch (Exception exc)
        {
          NAStringExtensions.SafeLogError(nameof(QueryNetworkDatasetElementsByElementIDsAsync), exc);
        }
        // The default time stamp is returned on failure, even when the native call succeeded
        // before the failure.
        return (argsNDElements, elementCount, preQueryTimeStampData);
      });
    }

    /// <summary>
    /// Queries the attribute values pertaining to newly completely added <paramref name="nqpd"/>
    /// of the incoming network dataset elements elements.
    /// </summary>
    /// <remarks>
    /// <para>
    /// If <paramref name="dscm.UsesService"/> is false,
    /// You will get back the same network dataset elements
    /// with newly added <paramref name="nqpd"/> values specified.
    /// </para>
    /// </remarks>
    /// <param name="project"></param>
    /// <param name="mapView"></param>
    /// <param name="dscm">The underlying network dataset data source used to query attributes.</param>
    /// <param name="nqpd">The complete set of network query props to use.</param>
    /// <param name="schemaQueryCtxtModel">The preloaded network schema model containing the mapping for travel attribute values by attribute to the incoming element argument id.</param>
    /// <param name="dEIDsByEltType">A mapping of network dataset element type to its element ids whose attribute values must be queried.</param>
    /// <returns>The incoming network dataset elements whose new attribute values have been queried and packed in.</returns>
    internal static Task<(NetworkDatasetElement[] arrElements, NetworkQueryResultsTimeStampData postQueryTimeStampData)>
      QueryTravelAttributeValuesByElementIDsAsync(
        Project project, MapView mapView,
        NDDataSourceConnectionModel dscm, NetworkQueryPropsData nqpd,
        NetworkSchemaQueryContextModel schemaQueryCtxtModel,
        Dictionary<NDElementType, long[]> dEIDsByEltType)
    {
      // Unlike the element-ID query, the split runs on the calling thread before queueing. An
      // exception here escapes synchronously from this method and is not logged.
      NetworkDatasetElement.SplitIntoEIDsByEltType(dEIDsByEltType, out var edgeEIDs, out var jctEIDs, out var trnEIDs);
      return QueuedTask.Run(() =>
      {
        var argsNDElements = Array.Empty<NetworkDatasetElement>();
        NetworkQueryResultsTimeStampData postQueryTimeStampData = NetworkQueryResultsTimeStampData.DefaultFactory;
        try
        {
          // A service source or missing data returns an empty array and the default time stamp
          // without a native call.
          if (!(dscm?.HasData ?? false) || dscm.UsesService)
          {
            return (argsNDElements, postQueryTimeStampData);
          }

          int projectID = project is not null ? project.GetID() : -1;
          int mapID = mapView?.Map is Map map ? ((IInternalMap)map).ID : -1;
          var inputNQPD = nqpd.InteropFactory(true);
          Singleton.NativeService.QueryTravelAttributeValuesByElementIDs(projectID, mapID, dscm.Data,
                                                                         ref inputNQPD,
                                                                         edgeEIDs, jctEIDs, trnEIDs,
                                                                         out string[] arrElementsJSON);
          var queriedTimeStampData = new NetworkQueryResultsTimeStampData(inputNQPD);
          (argsNDElements, _) = NetworkDatasetElement.BuildNetworkDatasetElementsArray(arrElementsJSON, arrElementsJSON.Length,
                                                                                       schemaQueryCtxtModel, false);
          return (argsNDElements, queriedTimeStampData);
        }
        catch (Exception exc)
        {
          NAStringExtensions.SafeLogError(nameof(QueryTravelAttributeValuesByElementIDsAsync), exc);
        }
        // A fresh empty array is returned on failure, so values from a failed build never leak
        // out.
        return (Array.Empty<NetworkDatasetElement>(), postQueryTimeStampData);
      });
    }

    /// <summary>
    /// Returns the single element type and ID the native service picks from the active results near
    /// the geometry, or (Undefined, -1) for a service source, missing data or any failure.
    /// </summary>
    internal static Task<(NDElementType eltType, long eid)>
      FilterActiveResultsForBestAdjacentNetworkDatasetElementByLocationAsync(Project project, MapView mapView,
                                                                             NDDataSourceConnectionModel dscm,
                                                                             Geometry filterGeometry)
    {
      return QueuedTask.Run(() =>
      {
        // The tuple literal types its second item as int, which is why both default returns widen
        // it to long.
        var defaultReturn = (NDElementType.Undefined, -1);
        try
        {
          if (!(dscm?.HasData ?? false) || dscm.UsesService)
          {
            return (defaultReturn.Item1, (long)defaultReturn.Item2);
          }

          int projectID = project is not null ? project.GetID() : -1;
          int mapID = mapView?.Map is Map map ? ((IInternalMap)map).ID : -1;
          int viewerId = ((IMapViewInternal)mapView)?.ViewerID ?? -1;
          using var coreEsriObjects = Interop.CreateCoreObjectsBaseFromGeometry(filterGeometry);
          IntPtr geomPtr = Interop.GetHandle(coreEsriObjects);
          Singleton.NativeService.FilterActiveResultsForBestAdjacentNetworkDatasetElementByLocation(projectID, mapID,
                                                                                                    viewerId, dscm.Data,
                                                                                                    geomPtr,
                                                                                                    out var bestAdjacentEltType, out long bestAdjacentEId);
          return (bestAdjacentEltType, bestAdjacentEId);
        }
        catch (Exception exc)
        {
          NAStringExtensions.SafeLogError(nameof(FilterActiveResultsForBestAdjacentNetworkDatasetElementByLocationAsync), exc);
        }
        return (defaultReturn.Item1, (long)defaultReturn.Item2);
      });
    }

    /// <summary>
    /// Failures are logged and never fault the task. A null project sends -1.
    /// </summary>
    internal static Task ResetCachedIdentifyGeometryAsync(Project project)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          int projectID = project is not null ? project.GetID() : -1;
          Singleton.NativeService.ResetCachedIdentifyGeometry(projectID);
        }
        catch (Exception exc)
        {
          NAStringExtensions.SafeLogError(nameof(ResetCachedIdentifyGeometryAsync), exc);
        }
      });
    }
    /// <summary>
    /// A null element becomes type Undefined and ID -1. Only the primary element's adjacent edge,
    /// junction and turn IDs are sent, each replaced by an empty array when missing. Failures are
    /// logged.
    /// </summary>
    internal static Task UpdateActiveIdentifyGraphicsAsync(Project project, MapView mapView, NetworkDatasetElement primaryElt,
                                                             NetworkDatasetElement secondaryElt, bool forceRedraw = false)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          int projectID = project is not null ? project.GetID() : -1;
          int mapID = mapView?.Map is Map map ? ((IInternalMap)map).ID : -1;
          int viewerId = ((IMapViewInternal)mapView)?.ViewerID ?? -1;
          var primaryEltType = primaryElt?.ElementType ?? NDElementType.Undefined;
          long primaryEID = primaryElt?.EID ?? -1;
          var secondaryEltType = secondaryElt?.ElementType ?? NDElementType.Undefined;
          long secondaryEId = secondaryElt?.EID ?? -1;
          Singleton.NativeService.UpdateActiveIdentifyGraphics(projectID, mapID,
                                                               viewerId,
                                                               primaryEltType, primaryEID,
                                                               secondaryEltType, secondaryEId,
                                                               forceRedraw,
                                                               primaryElt?.AdjacentEdgeEIDs ?? [],
                                                               primaryElt?.AdjacentJunctionEIDs ?? [],
                                                               primaryElt?.AdjacentTurnEIDs ?? []);
        }
        catch (Exception exc)
        {
          NAStringExtensions.SafeLogError(nameof(UpdateActiveIdentifyGraphicsAsync), exc);
        }
      });
    }

    /// <summary>
    /// Runs on the UI thread through MainCallAsync rather than the queued thread. The symbol is
    /// serialised to XML, the native service renders it to a handle, and BitmapUtil turns the
    /// handle into a bitmap with fixed arguments.
    /// </summary>
    internal static Task<BitmapSource> GetSymbolPreviewAsync(CIMSymbolReference symbol,
      int height, int width, IColorMgmtArgsInterop colorMgmtArgs)
    {
      return ThreadHelper.MainCallAsync<BitmapSource>(() =>
      {
        string xmldata = symbol.ToXml();
        return BitmapUtil.CreateBitmapFromPatchHandle(
          Singleton.NativeService.GetSymbolPreview(xmldata, height, width, colorMgmtArgs),
            true, true, true, 40, 40);
      });
    }

    /// <summary>
    /// Blocking twin of GetSymbolPreviewAsync with the same steps through MainCall. Exceptions are
    /// not translated in either variant.
    /// </summary>
    internal static BitmapSource GetSymbolPreview(CIMSymbolReference symbol,
      int height, int width, IColorMgmtArgsInterop colorMgmtArgs)
    {
      return ThreadHelper.MainCall<BitmapSource>(() =>
      {
        string xmldata = symbol.ToXml();
        return BitmapUtil.CreateBitmapFromPatchHandle(
          Singleton.NativeService.GetSymbolPreview(xmldata, height, width, colorMgmtArgs),
            true, true, true, 40, 40);
      });
    }

    /// <summary>
    /// Returns the native result unchanged. Only a COMException is translated, using the
    /// set-solver-property message as its additional text; other exceptions propagate as they are.
    /// </summary>
    internal static Task<int>
      DoSetSolverPropertyOperationAsync(int projectID, int mapID, int[] layerIDs,
                                        NAPropertyType naPropertyType,
                                        object solverSettingValue,
                                        Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return Singleton.NativeService.DoSetSolverPropertyOperation(
            projectID, mapID, layerIDs, naPropertyType, solverSettingValue);
        }
        catch (COMException e)
        {
          throw TranslateException(e, OperationsRes.Exception_DoSetSolverPropertyOperation);
        }
      }, progressor);
    }
    /// <summary>
    /// The Action cast selects the QueuedTask.Run overload for a delegate with no result.
    /// Cancellation becomes OperationCanceledException, and any other COM error becomes
    /// NAServiceGeneralException with an undo or redo message, bypassing TranslateException.
    /// </summary>
    internal static Task UndoRedoSetSolverPropertyOperationAsync(int operationID, bool isUndoOperation, Progressor progressor)
    {
      return QueuedTask.Run((Action)(() =>
             {
               try
               {
                 Singleton.NativeService.UndoRedoSetSolverPropertyOperation(operationID, isUndoOperation);
               }
               catch (COMException e)
               {
                 if (e.ErrorCode == CancelErrorHResult)
                   throw new OperationCanceledException(e.Message, e);
                 throw new NAServiceGeneralException(isUndoOperation
                                         ? OperationsRes.Exception_UnDoSetSolverPropertyOperation
                                         : OperationsRes.Exception_ReDoSetSolverPropertyOperation, e,
                                        nameof(UndoRedoSetSolverPropertyOperationAsync));
               }
             }), progressor);
    }

    /// <summary>
    /// Invalid IDs or undefined connection data return empty schema properties that carry only the
    /// data source type. Otherwise the native schema is queried on the queued thread and converted.
    /// Null interop arrays become empty ones, and capability flags are derived from the attributes.
    /// A COMException becomes a plain Exception with the network schema message and the COM error
    /// as inner.
    /// </summary>
    internal static Task<NDXSchemaProperties>
      GetNDSourceConnectionDataPropertiesAsync(int projectID, int mapID, int lyrID,
                                              NDDataSourceConnectionData dscd,
                                              Progressor progressor)
    {
      if (projectID < 0 || mapID < 0 || lyrID < 0 || !NDDataSourceConnectionsManager.IsDefined(dscd))
      {
        // dscd.DataSourceType is read even when IsDefined rejected dscd, so the fallback carries
        // whatever type the undefined data holds.
        return Task.FromResult(NAStructFactory.NDXSchemaPropertiesFactory((NDDataSourceType)dscd.DataSourceType));
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNDXSchemaProperties(projectID, mapID, lyrID,
                                                     out string defaultTravelModeName,
                                                     out INDXNativeBasedTravelModeInterop implicitNativeBasedTMode,
                                                     out INDXNativeBasedTravelModeInterop[] arrNativeBasedTModes,
                                                     out ICIMPayload defaultCIMTModePayload,
                                                     out INDXCIMBasedTravelModeInterop[] arrCIMBasedTModes,
                                                     out INDXAttributeInterop[] arrAttrs,
                                                     out INDXBasicSourceInterop[] arrSources,
                                                     out bool supportsTimeZone,
                                                     out bool supportsLogElevation,
                                                     out bool supportsDirections,
                                                     out NDDataSourceType dataSourceType);

          NDXNativeBasedTravelMode nativeBasedTMode = NAStructFactory.NDXNativeBasedTravelModeFactory(implicitNativeBasedTMode);
          NDXNativeBasedTravelMode[] nativeBasedTModes = (arrNativeBasedTModes ?? [])
                                                           .Select(tmi => NAStructFactory.NDXNativeBasedTravelModeFactory(tmi)).ToArray();

          NDXAttribute[] arrSchemaAttrs = (arrAttrs ?? [])
                                            .Select(ai => NAStructFactory.NDXAttributeFactory(ai)).ToArray();
          NDXBasicSource[] arrSchemaSources = (arrSources ?? [])
                                                .Select(si => NAStructFactory.NDXBasicSourceFactory(si)).ToArray();
          // The three flags are true if at least one converted attribute qualifies. Example:
          // attributes with item types [Cost, Hierarchy] and one time-aware entry give
          // SupportsHierarchy true and HasAnyTimeAwareAttributes true.
          bool supportsHierarchy = arrSchemaAttrs?.Any(a => a.ItemType == NDAttributeItemType.Hierarchy) ?? false;
          bool hasAnyTimeAwareAttributes = arrSchemaAttrs?.Any(a => a.IsTimeAware) ?? false;
          bool hasAnyNonAdjustableTemporalAttributes = arrSchemaAttrs?.Any(a => a.IsNonAdjustableTemporal) ?? false;

          // CIM-based travel modes whose RefType is None are dropped. Example: three interop modes
          // with one None RefType leave two.
          List<NDXCIMBasedTravelMode> CIMTModes = [];
          foreach (INDXCIMBasedTravelModeInterop add in arrCIMBasedTModes ?? [])
          {
            NDXCIMBasedTravelMode cimtMode = NAStructFactory.NDXCIMBasedTravelModeFactory(add);
            if (cimtMode.RefType != NDTravelModeRefType.None)
              CIMTModes.Add(cimtMode);
          }

          CIMNetworkTravelModeDefinition defaultCIMTMode = null;
          // A payload that fails to deserialise is traced and leaves the implicit CIM travel mode
          // null. The remaining schema properties are still returned.
          if (defaultCIMTModePayload is not null)
          {
            try
            {
              defaultCIMTMode = CoreInternal.CIMPayloadUtil.Deserialize<CIMNetworkTravelModeDefinition>(defaultCIMTModePayload);
            }
            catch (Exception tm)
            {
              defaultCIMTMode = null;
              Trace.WriteLine(tm.Message);
            }
          }

          NDXSchemaProperties ndxSchemaProps = new()
          {
            DefaultTravelModeName = defaultTravelModeName ?? string.Empty,
            ImplicitNativeBasedTravelMode = nativeBasedTMode,
            NativeBasedTravelModes = nativeBasedTModes ?? [],
            ImplicitCIMTravelMode = defaultCIMTMode,
            CIMBasedTravelModes = CIMTModes.ToArray(),
            Attributes = arrSchemaAttrs,
            Sources = arrSchemaSources,
            SupportsLogicalElevation = supportsLogElevation,
            SupportsDirections = supportsDirections,
            SupportsHierarchy = supportsHierarchy,
            SupportsTimeZone = supportsTimeZone,
            HasAnyTimeAwareAttributes = hasAnyTimeAwareAttributes,
            HasAnyNonAdjustableTemporalAttributes = hasAnyNonAdjustableTemporalAttributes,
            DataSourceType = dataSourceType,
          };
          return ndxSchemaProps;
        }
        catch (COMException com)
        {
          // Only COMException is wrapped. Failures in conversion or in the factories propagate
          // unwrapped.
          throw new Exception(CommandsRes.Exception_NetworkSchema_Get, com);
        }
      }, progressor);
    }

    /// <summary>
    /// A null identifier gives -1 IDs and default connection data, which takes the early-return
    /// path of GetNDSourceConnectionDataPropertiesAsync.
    /// </summary>
    internal static Task<NDXSchemaProperties>
      GetNDXSchemaPropertiesAsync(NALayerIdentifier nalid, Progressor progressor)
    {
      int projectID = nalid?.ProjectID ?? -1;
      int mapID = nalid?.MapID ?? -1;
      int lyrID = nalid?.LayerID ?? -1;
      NDDataSourceConnectionData dscd = nalid?.NetworkConnectionData ?? default;
      return GetNDSourceConnectionDataPropertiesAsync(projectID, mapID, lyrID, dscd, progressor);
    }

    /// <summary>
    /// A None solve type answers false without a native call. Otherwise the solve type goes to the
    /// native service as its int value, and COM errors are translated with the label-class support
    /// message.
    /// </summary>
    internal static Task<bool>
      GetSupportsAutoGenerateAnyLabelClassesAsync(NASolveType solveType,
                                                     Progressor progressor)
    {
      var naSharedRendererCapabilities = NAStructFactory.NASharedRendererPropertiesFactory();
      if (solveType == NASolveType.None)
      {
        return Task.FromResult(false);
      }

      return QueuedTask.Run(() =>
      {
        try
        {
          return Singleton.NativeService.GetSupportsAutoGenerateAnyLabelClasses(
            Convert.ToInt32(solveType));
        }
        catch (COMException e)
        {
          throw TranslateException(e, NetworkAnalystLayerRendererRes.Exception_DefaultLabelClassCollectionsSupport_Get);
        }
      }, progressor);
    }

    /// <summary>
    /// The default capabilities struct is returned as-is for None. Otherwise the native call fills
    /// it through ref and the filled copy is returned.
    /// </summary>
    internal static Task<NASharedRendererProperties>
      GetNASharedRendererCapabilitiesAsync(NASolveType solveType, Progressor progressor)
    {
      var naSharedRendererCapabilities = NAStructFactory.NASharedRendererPropertiesFactory();
      if (solveType == NASolveType.None)
      {
        return Task.FromResult(naSharedRendererCapabilities);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNASharedRendererCapabilities(
            Convert.ToInt32(solveType), ref naSharedRendererCapabilities);
          return naSharedRendererCapabilities;
        }
        catch (COMException e)
        {
          throw TranslateException(e, NetworkAnalystLayerRendererRes.Exception_NASharedRendererCapabilities_Get);
        }
      }, progressor);
    }


    /// <summary>
    /// Any negative ID returns default configuration without a native call. The native call fills
    /// the struct through ref.
    /// </summary>
    internal static Task<NASharedRendererProperties>
      GetNASharedRendererConfigurationAsync(int projectID, int mapID, int layerID,
                                           Progressor progressor)
    {
      var naSharedRendererConfiguration = NAStructFactory.NASharedRendererPropertiesFactory();
      if (projectID < 0 || mapID < 0 || layerID < 0)
      {
        return Task.FromResult(naSharedRendererConfiguration);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNASharedRendererConfiguration(projectID, mapID, layerID,
                                                                  ref naSharedRendererConfiguration);
          return naSharedRendererConfiguration;
        }
        catch (COMException e)
        {
          throw TranslateException(e, NetworkAnalystLayerRendererRes.Exception_NASharedRendererConfiguration_Get);
        }
      }, progressor);
    }

    /// <summary>
    /// Runs synchronously on the caller's thread. A null layer sends solve type None, and its query
    /// name becomes empty. The native out values become a filters context, naming the primary NA
    /// class and the secondary ones, plus the related-field settings; COM errors are translated.
    /// </summary>
    internal static (FiltersContext, RelFields) GetNADefaultRelatedFiltersQueryContext(NetworkAnalystLayer naLayer)
    {
      FiltersContext filtersContext = FiltersContextFactory();
      RelFields relFields = RelFieldsFactory();

      try
      {
        var solvetype = naLayer?.SolveType ?? NASolveType.None;

        Singleton.NativeService.GetDefaultRelatedFiltersQueryContext((int)solvetype,
                                                        out int primaryNAClassType, out short[] arrSecondaryNAClassTypes,
                                                        out int relFieldType,
                                                        out string primaryOIDFieldName, out string primaryFieldName,
                                                        out string secondaryFieldName,
                                                        out bool isCaseInsensitive, out bool isNullEmptyInsensitive);
        var naPrimaryClass = (ArcGIS.Desktop.Internal.Mapping.NAClassType)primaryNAClassType;
        // A null secondary array from the native call becomes an empty one.
        var naSecondaryClasses = arrSecondaryNAClassTypes?.Select(i => (ArcGIS.Desktop.Internal.Mapping.NAClassType)i).ToArray()
                                       ?? [];
        string queryName = ((IInternalNetworkAnalystLayer)naLayer)?.GetNAClassName(naPrimaryClass) ?? string.Empty;

        filtersContext = new()
        {
          QueryName = queryName,
          PrimaryNAClassType = naPrimaryClass,
          SecondaryNAClassTypes = naSecondaryClasses,
        };
        relFields = new()
        {
          PrimaryRelFieldType = (esriFieldType)relFieldType,
          PrimaryOIDFieldName = primaryOIDFieldName,
          PrimaryRelFieldName = primaryFieldName,
          SecondaryRelFieldName = secondaryFieldName,
          IsCaseInsensitive = isCaseInsensitive,
          IsNullAndEmptyInsensitive = isNullEmptyInsensitive,
        };
      }
      catch (COMException com)
      {
        throw TranslateException(com, NetworkAnalystLayerRendererRes.Exception_NADefaultRelatedFiltersQueryContext_Get);
      }
      return (filtersContext, relFields);
    }

    /// <summary>
    /// A null or empty layer ID array, or a negative project or map ID, returns default generic
    /// properties. The solve type is passed as an int, and a COM error becomes a plain Exception
    /// with the common-settings message.
    /// </summary>
    internal static Task<NAGenericProperties> GetNAGenericPropertiesAsync(int projectID, int mapID, int[] layerIDs,
                                                                        NASolveType solveType,
                                                                        Progressor progressor)
    {
      var naGenericProperties = NAStructFactory.NAGenericPropertiesFactory();
      if (projectID < 0 || mapID < 0 || layerIDs == null || layerIDs.Length == 0)
      {
        return Task.FromResult(naGenericProperties);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNAGenericProperties(projectID, mapID, layerIDs,
                                                        Convert.ToInt32(solveType), ref naGenericProperties);
          return naGenericProperties;
        }
        catch (COMException com)
        {
          throw new Exception(CommandsRes.Exception_CommonAnalysisSettings_Get, com);
        }
      }, progressor);
    }

    /// <summary>
    /// Every solver-specific getter from here to waste collection follows one pattern: the same ID
    /// guard, the generic properties passed in by ref, the solver struct filled by ref, and a COM
    /// error wrapped in a plain Exception naming the localised solve type.
    /// </summary>
    internal static Task<NARouteProperties> GetNARoutePropertiesAsync(int projectID, int mapID, int[] layerIDs,
                                                                      NAGenericProperties naGenericProperties,
                                                                      Progressor progressor)
    {
      var naRouteProperties = NAStructFactory.NARoutePropertiesFactory();
      if (projectID < 0 || mapID < 0 || layerIDs == null || layerIDs.Length == 0)
      {
        return Task.FromResult(naRouteProperties);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNARouteProperties(projectID, mapID, layerIDs, ref naGenericProperties,
                                                      ref naRouteProperties);
          return naRouteProperties;
        }
        catch (COMException com)
        {
          throw new Exception(string.Format(CommandsRes.Exception_AnalysisSettings_GetFormat1Arg,
                                            NASolveTypeConverter.SolveTypeToLocalizedName(NASolveType.Route)), com);
        }
      }, progressor);
    }

    /// <summary>
    /// Service area variant of the pattern above; its error message names the service area solve
    /// type.
    /// </summary>
    internal static Task<NAServiceAreaProperties> GetNAServiceAreaPropertiesAsync(int projectID, int mapID,
                                                                                  int[] layerIDs,
                                                                                  NAGenericProperties naGenericProperties,
                                                                                  Progressor progressor)
    {
      var naServiceAreaProperties = NAStructFactory.NAServiceAreaPropertiesFactory();
      if (projectID < 0 || mapID < 0 || layerIDs == null || layerIDs.Length == 0)
      {
        return Task.FromResult(naServiceAreaProperties);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNAServiceAreaProperties(projectID, mapID, layerIDs, ref naGenericProperties,
                                                            ref naServiceAreaProperties);
          return naServiceAreaProperties;
        }
        catch (COMException com)
        {
          throw new Exception(string.Format(CommandsRes.Exception_AnalysisSettings_GetFormat1Arg,
                                            NASolveTypeConverter.SolveTypeToLocalizedName(NASolveType.ServiceArea)), com);
        }
      }, progressor);
    }
    /// <summary>
    /// Closest facility variant; its error message names the closest facility solve type.
    /// </summary>
    internal static Task<NAClosestFacilityProperties> GetNAClosestFacilityPropertiesAsync(int projectID, int mapID,
                                                                                          int[] layerIDs,
                                                                                          NAGenericProperties naGenericProperties,
                                                                                          Progressor progressor)
    {
      var naClosestFacilityProperties = NAStructFactory.NAClosestFacilityPropertiesFactory();
      if (projectID < 0 || mapID < 0 || layerIDs == null || layerIDs.Length == 0)
      {
        return Task.FromResult(naClosestFacilityProperties);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNAClosestFacilityProperties(projectID, mapID, layerIDs, ref naGenericProperties,
                                                                ref naClosestFacilityProperties);
          return naClosestFacilityProperties;
        }
        catch (COMException com)
        {
          throw new Exception(string.Format(CommandsRes.Exception_AnalysisSettings_GetFormat1Arg,
                                            NASolveTypeConverter.SolveTypeToLocalizedName(NASolveType.ClosestFacility)),
                              com);
        }
      }, progressor);
    }
    /// <summary>
    /// Location-allocation variant; its error message names the location-allocation solve type.
    /// </summary>
    internal static Task<NALocationAllocationProperties> GetNALocationAllocationPropertiesAsync(int projectID, int mapID,
                                                                                                int[] layerIDs,
                                                                                                NAGenericProperties naGenericProperties,
                                                                                                Progressor progressor)
    {
      var naLocationAllocationProperties = NAStructFactory.NALocationAllocationPropertiesFactory();
      if (projectID < 0 || mapID < 0 || layerIDs == null || layerIDs.Length == 0)
      {
        return Task.FromResult(naLocationAllocationProperties);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNALocationAllocationProperties(
            projectID, mapID, layerIDs, ref naGenericProperties,
            ref naLocationAllocationProperties);
          return naLocationAllocationProperties;
        }
        catch (COMException com)
        {
          throw new Exception(string.Format(CommandsRes.Exception_AnalysisSettings_GetFormat1Arg,
                                            NASolveTypeConverter.SolveTypeToLocalizedName(NASolveType.LocationAllocation)),
                              com);
        }
      }, progressor);
    }
    /// <summary>
    /// Origin-destination cost matrix variant; its error message names that solve type.
    /// </summary>
    internal static Task<NAOriginDestinationCostMatrixProperties> GetNAOriginDestinationCostMatrixPropertiesAsync(int projectID,
      int mapID, int[] layerIDs, NAGenericProperties naGenericProperties, Progressor progressor)
    {
      var naOriginDestinationCostMatrixProperties = NAStructFactory.NAOriginDestinationCostMatrixPropertiesFactory();
      if (projectID < 0 || mapID < 0 || layerIDs == null || layerIDs.Length == 0)
      {
        return Task.FromResult(naOriginDestinationCostMatrixProperties);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNAOriginDestinationCostMatrixProperties(
            projectID, mapID, layerIDs, ref naGenericProperties,
            ref naOriginDestinationCostMatrixProperties);
          return naOriginDestinationCostMatrixProperties;
        }
        catch (COMException com)
        {
          throw new Exception(string.Format(CommandsRes.Exception_AnalysisSettings_GetFormat1Arg,
                                            NASolveTypeConverter.SolveTypeToLocalizedName(NASolveType.OriginDestinationCostMatrix)),
                              com);
        }
      }, progressor);
    }
    /// <summary>
    /// Vehicle routing problem variant; its error message names that solve type.
    /// </summary>
    internal static Task<NAVehicleRoutingProblemProperties> GetNAVehicleRoutingProblemPropertiesAsync(int projectID, int mapID,
      int[] layerIDs, NAGenericProperties naGenericProperties, Progressor progressor)
    {
      var naVehicleRoutingProblemProperties = NAStructFactory.NAVehicleRoutingProblemPropertiesFactory();
      if (projectID < 0 || mapID < 0 || layerIDs == null || layerIDs.Length == 0)
      {
        return Task.FromResult(naVehicleRoutingProblemProperties);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNAVehicleRoutingProblemProperties(
            projectID, mapID, layerIDs, ref naGenericProperties,
            ref naVehicleRoutingProblemProperties);
          return naVehicleRoutingProblemProperties;
        }
        catch (COMException com)
        {
          throw new Exception(string.Format(CommandsRes.Exception_AnalysisSettings_GetFormat1Arg,
                                            NASolveTypeConverter.SolveTypeToLocalizedName(NASolveType.VehicleRoutingProblem)),
                              com);
        }
      }, progressor);
    }
    /// <summary>
    /// Last mile delivery variant; its error message names that solve type.
    /// </summary>
    internal static Task<NALastMileDeliveryProperties> GetNALastMileDeliveryPropertiesAsync(int projectID, int mapID,
                                                                                            int[] layerIDs,
                                                                                            NAGenericProperties naGenericProperties,
                                                                                            Progressor progressor)
    {
      var naLastMileDeliveryProperties = NAStructFactory.NALastMileDeliveryPropertiesFactory();
      if (projectID < 0 || mapID < 0 || layerIDs == null || layerIDs.Length == 0)
      {
        return Task.FromResult(naLastMileDeliveryProperties);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNALastMileDeliveryProperties(
            projectID, mapID, layerIDs, ref naGenericProperties,
            ref naLastMileDeliveryProperties);
          return naLastMileDeliveryProperties;
        }
        catch (COMException com)
        {
          throw new Exception(string.Format(CommandsRes.Exception_AnalysisSettings_GetFormat1Arg,
                                            NASolveTypeConverter.SolveTypeToLocalizedName(NASolveType.LastMileDelivery)),
                              com);
        }
      }, progressor);
    }
    /// <summary>
    /// Waste collection variant; its error message names that solve type.
    /// </summary>
    internal static Task<NAWasteCollectionProperties> GetNAWasteCollectionPropertiesAsync(int projectID, int mapID,
                                                                                          int[] layerIDs,
                                                                                          NAGenericProperties naGenericProperties,
                                                                                          Progressor progressor)
    {
      var naWasteCollectionProperties = NAStructFactory.NAWasteCollectionPropertiesFactory();
      if (projectID < 0 || mapID < 0 || layerIDs == null || layerIDs.Length == 0)
      {
        return Task.FromResult(naWasteCollectionProperties);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          Singleton.NativeService.GetNAWasteCollectionProperties(
            projectID, mapID, layerIDs, ref naGenericProperties,
            ref naWasteCollectionProperties);
          return naWasteCollectionProperties;
        }
        catch (COMException com)
        {
          throw new Exception(string.Format(CommandsRes.Exception_AnalysisSettings_GetFormat1Arg,
                                            NASolveTypeConverter.SolveTypeToLocalizedName(NASolveType.WasteCollection)),
                              com);
        }
      }, progressor);
    }
    /// <summary>
    /// Unlike its neighbours, this swallows a COMException and returns an empty array. Invalid IDs
    /// return an empty array as well.
    /// </summary>
    internal static Task<int[]> GetComplementaryCollectionStopsAsync(int projectID, int mapID, int layerID,                             Progressor progressor)
    {
      if (projectID < 0 || mapID < 0 || layerID < 0)
        return Task.FromResult(Array.Empty<int>());
      return QueuedTask.Run(() =>
      {
        try
        {
          return Singleton.NativeService.GetComplementaryCollectionStops(projectID, mapID, layerID);
        }
        catch (COMException)
        {
          return Array.Empty<int>();
        }
      },
        progressor);
    }
    /// <summary>
    /// Invalid IDs return default directions data with every feature class null. Otherwise it makes
    /// one native call per class and converts each pointer at the end; a COM error from any call is
    /// translated with the directions message.
    /// </summary>
    internal static Task<NADirectionsData>
          GetDirectionsFeatureClassAsync(int projectID, int mapID, int layerID,
                                         Progressor progressor)
    {
      if (projectID < 0 || mapID < 0 || layerID < 0)
        return Task.FromResult(NAStructFactory.NADirectionsDataFactory(default, false, false, null, null, null, default));
      return QueuedTask.Run(() =>
      {
        try
        {
          IntPtr ptrPts = IntPtr.Zero;
          Singleton.NativeService.GetDirectionsPointsFeatureClass(projectID, mapID, layerID, out ptrPts);

          IntPtr ptrLines = IntPtr.Zero;
          Singleton.NativeService.GetDirectionsLinesFeatureClass(projectID, mapID, layerID, out ptrLines);

          IntPtr ptrRoutes = IntPtr.Zero;
          Singleton.NativeService.GetRoutesFeatureClass(projectID, mapID, layerID, out ptrRoutes);
          // When the layer reports no Routes class, the CFRoutes class fills the routes slot, so
          // the directions data has at most one routes source.
          if (ptrRoutes == IntPtr.Zero)
          {
            IntPtr ptrCFRoutes = IntPtr.Zero;
            Singleton.NativeService.GetCFRoutesFeatureClass(projectID, mapID, layerID, out ptrCFRoutes);
            ptrRoutes = ptrCFRoutes;
          }

          IntPtr ptrStops = IntPtr.Zero;
          Singleton.NativeService.GetStopsFeatureClass(projectID, mapID, layerID, out ptrStops);

          IntPtr ptrIncidents = IntPtr.Zero;
          Singleton.NativeService.GetIncidentsFeatureClass(projectID, mapID, layerID, out ptrIncidents);

          IntPtr ptrFacilities = IntPtr.Zero;
          Singleton.NativeService.GetFacilitiesFeatureClass(projectID, mapID, layerID, out ptrFacilities);

          IntPtr ptrOrders = IntPtr.Zero;
          Singleton.NativeService.GetOrdersFeatureClass(projectID, mapID, layerID, out ptrOrders);

          IntPtr ptrBreaks = IntPtr.Zero;
          Singleton.NativeService.GetBreaksFeatureClass(projectID, mapID, layerID, out ptrBreaks);

          IntPtr ptrDepotVisits = IntPtr.Zero;
          Singleton.NativeService.GetDepotVisitsFeatureClass(projectID, mapID, layerID, out ptrDepotVisits);

          IntPtr ptrDepots = IntPtr.Zero;
          Singleton.NativeService.GetDepotsFeatureClass(projectID, mapID, layerID, out ptrDepots);

          IntPtr ptrRenewalVisits = IntPtr.Zero;
          Singleton.NativeService.GetRenewalsFeatureClass(projectID, mapID, layerID, out ptrRenewalVisits);

          IntPtr ptrRouteRenewals = IntPtr.Zero;
          Singleton.NativeService.GetRouteRenewalsTable(projectID, mapID, layerID, out ptrRouteRenewals);

          NADirectionsDataContext dirCtxtValues = default;
          bool isPortalResult;
          bool isDoNotLocateValid;
          Singleton.NativeService.GetDirectionsContextValues(projectID, mapID, layerID,
                                              out dirCtxtValues,
                                              out isPortalResult,
                                              out isDoNotLocateValid);
          // The stop-related classes are grouped into their own record. Route renewals is
          // converted as a table rather than a feature class.
          return NAStructFactory.NADirectionsDataFactory(
            dirCtxtValues, isPortalResult, isDoNotLocateValid,
            NAInteropUtility.ToFeatureClass(ptrPts),
            NAInteropUtility.ToFeatureClass(ptrLines),
            NAInteropUtility.ToFeatureClass(ptrRoutes),
            NAStructFactory.NADirectionsStopFeatureClassesDataFactory(
              NAInteropUtility.ToFeatureClass(ptrStops),
              NAInteropUtility.ToFeatureClass(ptrIncidents),
              NAInteropUtility.ToFeatureClass(ptrFacilities),
              NAInteropUtility.ToFeatureClass(ptrOrders),
              NAInteropUtility.ToFeatureClass(ptrBreaks),
              NAInteropUtility.ToFeatureClass(ptrDepotVisits),
              NAInteropUtility.ToFeatureClass(ptrDepots),
              NAInteropUtility.ToFeatureClass(ptrRenewalVisits),
              NAInteropUtility.ToTable(ptrRouteRenewals)));
        }
        catch (COMException com)
        {
          throw TranslateException(com, CommandsRes.Exception_DirectionsFeatureClasses_Get);
        }
      }, progressor);
    }

    /// <summary>
    /// Native callback delivered after Advise. The project, map and layer IDs are ignored, and the
    /// refresh runs without being awaited.
    /// </summary>
    void INetworkAnalysisTransportationServiceSync.OnUpdatedSolverProperties(int projectID, int mapID,
                                                                            NAPropertyType naPropertyType,
                                                                            int[] layerIDs)
    {
      Util.NonAwaitCall(() => _analysisContext.RefreshSolverPropsAsync(naPropertyType, Progressor.None));
    }

    /// <summary>
    /// Maps the active tab ID to either a solve type or a data source flag. The local data source
    /// tab gets two explore commands. Solve tabs get the two shared commands followed by the
    /// solve-specific ones. The service data source tab and unknown tabs get an empty array.
    /// </summary>
    public override string[] GetSuggestedCMDIDs(string activeTabID)
    {
      NASolveType solveType = NASolveType.None;
      bool useNetworkDatasetDataSource = false;
      bool useServiceDataSource = false;
      switch (activeTabID)
      {
        case "esri_networkanalysis_transportation_SolveType_ServiceArea_Tab":
          solveType = NASolveType.ServiceArea;
          break;

        case "esri_networkanalysis_transportation_SolveType_Route_Tab":
          solveType = NASolveType.Route;
          break;

        case "esri_networkanalysis_transportation_SolveType_ClosestFacility_Tab":
          solveType = NASolveType.ClosestFacility;
          break;

        case "esri_networkanalysis_transportation_SolveType_OriginDestinationCostMatrix_Tab":
          solveType = NASolveType.OriginDestinationCostMatrix;
          break;

        case "esri_networkanalysis_transportation_SolveType_LocationAllocation_Tab":
          solveType = NASolveType.LocationAllocation;
          break;

        case "esri_networkanalysis_transportation_SolveType_VehicleRoutingProblem_Tab":
          solveType = NASolveType.VehicleRoutingProblem;
          break;
        case "esri_networkanalysis_transportation_SolveType_LastMileDelivery_Tab":
          solveType = NASolveType.LastMileDelivery;
          break;
        case "esri_networkanalysis_transportation_SolveType_WasteCollection_Tab":
          solveType = NASolveType.WasteCollection;
          break;

        case "esri_networkanalysis_transportation_NetworkDataSource_Local_Tab":
          useNetworkDatasetDataSource = true;
          break;

        case "esri_networkanalysis_transportation_NetworkDataSource_Service_Tab":
          useServiceDataSource = true;
          break;
      }

      // Custom and zero-valued solve types get no solve commands, so their tab falls through with
      // an empty result.
      var useSolveCMDIDs = solveType != NASolveType.None
                        && solveType != NASolveType.Custom
                        && (uint)solveType != 0;
      var resultCMDIDs = Array.Empty<string>();

      if (useNetworkDatasetDataSource)
      {
        resultCMDIDs = [
            "esri_networkanalysis_transportation_NetworkDataSource_ExploreElements_Tool",
            "esri_networkanalysis_transportation_NetworkDataSource_ExploreElements_ShowDockPane_Btn",
          ];
      }
      else if (useSolveCMDIDs)
      {
        // Waste collection reaches the default arm, so its tab gets only the two shared commands.
        string[] arrayCMDIDSolve = solveType switch
        {
          NASolveType.Route =>
          [
              "esri_networkanalysis_transportation_InputData_Import_RTE_Stops",
              "esri_networkanalysis_transportation_General_Directions_ShowDockPane_Btn",
              "esri_networkanalysis_transportation_General_ShareAs_RouteLayers_Btn",
            ],
          NASolveType.ServiceArea =>
          [
              "esri_networkanalysis_transportation_InputData_Import_SA_Facilities",
              "esri_networkanalysis_transportation_InputData_Import_MIX_Barriers_Polygon",
            ],
          NASolveType.ClosestFacility =>
          [
              "esri_networkanalysis_transportation_InputData_Import_CF_Facilities",
              "esri_networkanalysis_transportation_InputData_Import_CF_Incidents",
              "esri_networkanalysis_transportation_General_Directions_ShowDockPane_Btn",
            ],
          NASolveType.LocationAllocation =>
          [
              "esri_networkanalysis_transportation_InputData_Import_LA_Facilities",
              "esri_networkanalysis_transportation_InputData_Import_LA_DemandPoints",
            ],
          NASolveType.OriginDestinationCostMatrix =>
          [
              "esri_networkanalysis_transportation_InputData_Import_OD_Origins",
              "esri_networkanalysis_transportation_InputData_Import_OD_Destinations",
            ],
          NASolveType.VehicleRoutingProblem =>
          [
              "esri_networkanalysis_transportation_InputData_Import_VRP_Orders",
              "esri_networkanalysis_transportation_General_Directions_ShowDockPane_Btn",
              "esri_networkanalysis_transportation_General_ShareAs_RouteLayers_Btn",
            ],
          NASolveType.LastMileDelivery =>
          [
              "esri_networkanalysis_transportation_InputData_Import_VRP_Orders",
            ],
          _ => Array.Empty<string>(),
        };

        string[] solveMiscCMDIDs = [
          "esri_networkanalysis_transportation_Analysis_SolveTask_Run_Btn",
          "esri_editing_ShowCreateFeaturesBtn",
        ];

        // Concatenates the two arrays with the shared commands first. Example: the Route tab gives
        // 2 + 3 = 5 entries, with indexes 0–1 shared and 2–4 route-specific, which is exactly the
        // maximum.
        var resultCMDIDs1Spanned = new ReadOnlySpan<string>(solveMiscCMDIDs);
        var resultCMDIDs2Spanned = new ReadOnlySpan<string>(arrayCMDIDSolve);
        int arrResultIndex = 0;
        resultCMDIDs = new string[resultCMDIDs1Spanned.Length + resultCMDIDs2Spanned.Length];
        resultCMDIDs1Spanned.CopyTo(new Span<string>(resultCMDIDs).Slice(arrResultIndex, resultCMDIDs1Spanned.Length));
        arrResultIndex += resultCMDIDs1Spanned.Length;
        resultCMDIDs2Spanned.CopyTo(new Span<string>(resultCMDIDs).Slice(arrResultIndex, resultCMDIDs2Spanned.Length));
        arrResultIndex += resultCMDIDs2Spanned.Length;
      }

      // The service data source tab is exempt from the check because its result is always empty.
      if (!useServiceDataSource)
      {
        if (resultCMDIDs.Length == 0
          || resultCMDIDs.Length > MAX_DAML_CMDIDS_PER_BUTTON_GROUP)
        {
          string warningMsg = $"Unexpected number of suggested commands for tab: {activeTabID}:{Environment.NewLine}" +
              $"actual count: {resultCMDIDs.Length}, max count: {MAX_DAML_CMDIDS_PER_BUTTON_GROUP}";
          NAStringExtensions.SafeLog(nameof(GetSuggestedCMDIDs), warningMsg);
        }
      }

      return resultCMDIDs;
    }

    /// <summary>
    /// Acts only on a non-empty selection in a map while the expand-location-selection state is
    /// active. Any selection with a non-empty identifier, including the two named ones, is ignored.
    /// Expansion starts once some selected point feature layer that is selectable belongs to a
    /// network analyst layer whose solve type needs consolidation by arc.
    /// </summary>
    private async void OnSelectionChangedAsync(MapSelectionChangedEventArgs eventArgs)
    {
      IMapSelectionChangedEventArgsEx ex = eventArgs;
      if (!eventArgs.Selection.IsEmpty && eventArgs.Map != null &&
          StateManager.IsStateActive("esri_networkanalysis_transportation_ArcRouting_ExpandLocationSelection"))
      {
        var identifier = ex?.SelectionIdentifier;
        if (identifier == "NAXArcRoutingLocationExpandSelection"
          || identifier == "NAXLoxploreUpdateSelection"
          || !string.IsNullOrEmpty(identifier))
        {
          return;
        }

        bool proceedToExpand = false;
        foreach (var (layer, _) in eventArgs.Selection.ToSelectionSetInternal().GetLayerSelection())
        {
          // The point test compares ShapeType with mitaDorType.mitaDorPoint. The loop stops at the
          // first qualifying layer.
          if (layer is FeatureLayer fLayer && fLayer.ShapeType == mitaDorType.mitaDorPoint &&
            fLayer.IsSelectable && layer.Parent is NetworkAnalystLayer naLayer &&
            naLayer.SolveType.HasLocationTypeThatRequiresUniformConsolidationByArc())
          {
            proceedToExpand = true;
            break;
          }
        }

        if (proceedToExpand)
        {
          // Started without awaiting, so this handler returns before the expansion completes.
          ThreadHelper.NonAwaitCall(() => Commands.DoArcRoutingExpandLocationSelectionAsync());
        }
      }
    }

    /// <summary>
    /// Runs in order: flatten the added layers, keep the network dataset and network analyst
    /// layers, read their connection data, merge it into what is stored for the map or query the
    /// map afresh, store the result, and finally rebuild the analysis context with the added
    /// layers' IDs.
    /// </summary>
    private async void OnLayersAddedAsync(LayerEventsArgs eventArgs)
    {
      var project = Project.Current;
      if (project is null)
        return;
      var lyrs = eventArgs.Layers.GetLayersAsFlattenedList();
      var arrND = lyrs.OfType<NetworkDatasetLayer>().ToArray();
      var arrNA = lyrs.OfType<NetworkAnalystLayer>().ToArray();
      // Concatenating onto an empty list puts network dataset layers before network analyst
      // layers, so FirstOrDefault prefers a dataset layer's map.
      IEnumerable<Layer> networkLayers = new List<Layer>();
      networkLayers = networkLayers.Concat(arrND);
      networkLayers = networkLayers.Concat(arrNA);
      if (!networkLayers.Any())
        return;
      // The map comes from the first network layer only, so all added layers are treated as
      // belonging to that map.
      var activeMap = networkLayers.FirstOrDefault()?.Map;
      if (activeMap is null)
        return;

      var dscds =
        await NDDataSourceConnectionsManager.GetDSCDsAsync(project, networkLayers.ToArray());
      if (dscds.Length == 0)
        return;

      var allOldDscds = NetworkConnectionDataContainer.FindDSCDs(project, activeMap);
      NDDataSourceConnectionData[] allNewDscds = null;
      if (allOldDscds == null)
      {
        // With nothing stored for the map yet, the map's full connection list is queried with no
        // context layer (-1), instead of merging the new entries into an empty list.
        allNewDscds = (await NDDataSourceConnectionsManager.GetDSCDsExAsync(project, activeMap, contextLayerID: -1))
                            .NDSCDs;
      }
      else
      {
        allNewDscds = NDDataSourceConnectionsManager.MergeAssociatedLayerIDs(dscds, allOldDscds);
      }

      //Save new
      NetworkConnectionDataContainer.SetNetworkConnectionDataArray(project, activeMap, allNewDscds);

      //Update analysis context data with new network dataset sources
      int[] layerIDs = networkLayers.Select(lyr => ((IInternalMapMember)lyr).ID).ToArray();
      // Passing the added layers' IDs as the active network layers points the rebuilt context at
      // them, and forceRefreshConnectionDatas false avoids querying the connection data again.
      var initializeContextData = await AnalysisContext.GetContextDataAsync(MappingInternal.ActiveMapView,
                                                    forceRefreshConnectionDatas: false, activeNetworkLayerIDs: layerIDs);
      await AnalysisContext.InitializeAsync(initializeContextData);
    }

    /// <summary>
    /// Synchronous counterpart of OnLayersAddedAsync. It strips the removed layers' IDs from the
    /// stored connection data of the first layer's map; the purged entries are not used further.
    /// </summary>
    private void OnLayersRemoved(LayerEventsArgs eventArgs)
    {
      var project = Project.Current;
      if (project is null) return;
      var layers = eventArgs.Layers.GetLayersAsFlattenedList();
      var networkDatasetLayers = layers.OfType<NetworkDatasetLayer>().ToArray();
      var networkAnalystLayers = layers.OfType<NetworkAnalystLayer>().ToArray();
      IEnumerable<Layer> networkLayers = new List<Layer>();
      networkLayers = networkLayers.Concat(networkDatasetLayers);
      networkLayers = networkLayers.Concat(networkAnalystLayers);
      if (!networkLayers.Any()) return;
      var activeMap = networkLayers.FirstOrDefault()?.Map;
      if (activeMap is null) return;

      var dscds = NetworkConnectionDataContainer.FindDSCDs(project, activeMap);
      if (dscds == null) return;
      int[] layerIDsRemoved = networkLayers.Select(lyr => ((IInternalMapMember)lyr).ID).ToArray();
      var ret = NDDataSourceConnectionsManager.RemoveAssociatedLayerIDs(layerIDsRemoved, dscds,
        out var updatedDSCDs, out var purgedDSCDs);
      // A false result means none of the stored entries referenced the removed layers, so the
      // stored array is left untouched.
      if (!ret)
      {//nothing to update
        return;
      }
      //update new
      NetworkConnectionDataContainer.SetNetworkConnectionDataArray(project, activeMap, updatedDSCDs);
    }

    private void OnProjectOpened(ProjectEventArgs eventArgs)
    {
      ManageSubscriptionsToActiveProjectEvents(true);
    }

    /// <summary>
    /// Static flag raised while a close is in progress and lowered on close or cancellation.
    /// SelectedLayersChanged reads it to ignore selection churn during closing.
    /// </summary>
    private static bool ProjectClosing { get; set; }
    private void OnProjectClosed(ProjectEventArgs eventArgs)
    {
      // The flag is lowered before project subscriptions are released, so a later open starts with
      // it false.
      ProjectClosing = false;
      ManageSubscriptionsToActiveProjectEvents(false);
    }
    /// <summary>
    /// Only raises the flag. The completed task never blocks or vetoes the close.
    /// </summary>
    private Task OnProjectClosing(ProjectClosingEventArgs e)
    {
      ProjectClosing = true;
      return Task.CompletedTask;
    }
    private void OnProjectCloseCanceled(ProjectEventArgs obj)
    {
      ProjectClosing = false;
    }

    /// <summary>
    /// All three portal events route to PortalStatusChangedAsync without awaiting. This event
    /// carries the URL as a Uri, hence ToString.
    /// </summary>
    private void OnPortalConnectionRemoved(PortalConnectionRemoveEventArgs args)
    {
      Util.NonAwaitCall(() => PortalStatusChangedAsync(args.PortalURL.ToString()));
    }

    private void OnPortalAvailableStateChanged(PortalAvailableStateEventArgs args)
    {
      Util.NonAwaitCall(() => PortalStatusChangedAsync(args.PortalURL));
    }

    private void OnPortalSignOnChanged(AGOLSignOnEventArgs args)
    {
      Util.NonAwaitCall(() => PortalStatusChangedAsync(args.PortalURL));
    }

    /// <summary>
    /// Waits through a DelayedInvoker created with 500 for each event, then re-initialises the
    /// default analysis context for the active map view without awaiting. It does nothing when the
    /// mapping module is missing.
    /// </summary>
    private static async void SelectedMapMembersChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      await new DelayedInvoker(500).Invoke(() =>
      {
        var mappingModule = MappingInternal;
        if (mappingModule == null)
          return;
        var activeMapView = mappingModule.ActiveMapView;
        Util.NonAwaitCall(() => AnalysisContext.InitializeDefaultContextDataAsync(activeMapView,
                                                                                  forceRefreshConnectionDatas: false,
                                                                                  notifyIfNotSupported: false));
      });
    }

    /// <summary>
    /// Re-initialises the default analysis context for the active map view without forcing a
    /// connection-data refresh.
    /// </summary>
    private async void OnLayerSolverDefinitionChanged(LayerSolverDefinitionChangedEventArgs args)
    {
      await AnalysisContext.InitializeDefaultContextDataAsync(MappingInternal.ActiveMapView,
                                                              forceRefreshConnectionDatas: false,
                                                              notifyIfNotSupported: false);
    }

    private void OnActiveNetworkConnectionDataChanged(NetworkConnectionDataChangedEventArgs args)
    {
      return;
    }
    private static void OnActivePaneChanged(PaneEventArgs args)
    {
      return;
    }

    /// <summary>
    /// The incoming view is converted to the internal map view type before the context is
    /// re-initialised for it.
    /// </summary>
    private static async void OnActiveMapChanged(ActiveMapViewChangedEventArgs args)
    {
      var mapView = ArcGIS.Desktop.Internal.Mapping.MapViewInternal.FromMapView(args.IncomingView);
      await AnalysisContext.InitializeDefaultContextDataAsync(mapView,
                                                    forceRefreshConnectionDatas: false,
                                                    notifyIfNotSupported: false);

    }

    /// <summary>
    /// Re-initialises the context only for data source, solver property or renderer hints. A solver
    /// property hint sets both flags when any network layer is among the members. Otherwise a
    /// network analyst member sets the solve-type flag, and forces a sync only for a data source
    /// hint. Otherwise a data source hint on a sublayer or table of a network analyst layer sets
    /// both flags. Example: a renderer hint on a lone dataset layer does nothing.
    /// </summary>
    private static async void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs args)
    {
      if (args?.EventHints == null)
        return;

      bool useActiveSolveType = false;
      bool forceNetworkDatasetSync = false;
      bool containsNetworkDatasetLayerEvents
        = args.EventHints.Contains(MapMemberEventHint.DataSource);
      bool containsNetworkAnalystLayerEvnets
        = args.EventHints.Contains(MapMemberEventHint.SolverProperties);
      bool containsRendererRefEvents
        = args.EventHints.Contains(MapMemberEventHint.Renderer);
      if (containsNetworkDatasetLayerEvents || containsNetworkAnalystLayerEvnets || containsRendererRefEvents)
    {
        // Computes the member-type facts once, for use by all branches below.
        var containsNetworkDatasetLayer = args.MapMembers.OfType<NetworkDatasetLayer>().ToArray().Length != 0;
        var arrNetworkAnalystLayers = args.MapMembers.OfType<NetworkAnalystLayer>().ToArray();
        var containsNetworkAnalystLayer = arrNetworkAnalystLayers.Length != 0;
        var containsNetworkLayer = containsNetworkDatasetLayer || containsNetworkAnalystLayer;
        if (containsNetworkDatasetLayerEvents || containsNetworkAnalystLayerEvnets || containsRendererRefEvents)
        {
          if (containsNetworkAnalystLayerEvnets)
          {
            // A solver property change on any network layer uses the active solve type and also
            // forces a dataset sync.
            useActiveSolveType = forceNetworkDatasetSync = containsNetworkLayer;
          }
          else
          {
            if (containsNetworkAnalystLayer)
            {
              useActiveSolveType = true;
              forceNetworkDatasetSync = containsNetworkDatasetLayerEvents;
            }
            else
            {

              if (containsNetworkDatasetLayerEvents)
              {
                /*transfers the selected network dataset layer flag down to sublayers:*/
                var standaloneFeatLayerNALayers =
                        args.MapMembers.OfType<BasicFeatureLayer>()
                                        .Select(subLayer
                                          => subLayer.Parent as NetworkAnalystLayer)
                                       .Where(p => p != null).Distinct();
                var standaloneTableNALayers =
                        args.MapMembers.OfType<StandaloneTable>()
                             .Select(subTable
                               => subTable.Parent as NetworkAnalystLayer)
                            .Where(p => p != null).Distinct();
                // Either kind of child of a network analyst layer is enough to set both flags.
                bool useActiveSolveTypeByFeatureLayer = standaloneFeatLayerNALayers.Any();
                bool useActiveSolveTypeByTable = standaloneTableNALayers.Any();
                useActiveSolveType = useActiveSolveTypeByFeatureLayer || useActiveSolveTypeByTable;
                forceNetworkDatasetSync = useActiveSolveType;
              }
            }
          }
        }

        var mvInternal = MappingInternal.ActiveMapView;
        if (useActiveSolveType)
        {
          // forceNetworkDatasetSync is passed as the forceRefreshConnectionDatas argument, so only
          // the forcing cases refresh the connection data.
          await AnalysisContext.InitializeDefaultContextDataAsync(mvInternal, forceNetworkDatasetSync, false);
        }
      }
    }
    /// <summary>
    /// Mirrors the standard and advanced license checks into framework states. It then calls the
    /// extension check with the flag and drops its result.
    /// </summary>
    private static void SetLicenseState(bool updateAppState = false)
    {
      if (HasStandardLicense())
        FrameworkApplication.State.Activate("esri_license_hasStandardLicenseState");
      else
        FrameworkApplication.State.Deactivate("esri_license_hasStandardLicenseState");
      if (HasAdvancedLicense())
        FrameworkApplication.State.Activate("esri_license_hasAdvancedLicenseState");
      else
        FrameworkApplication.State.Deactivate("esri_license_hasAdvancedLicenseState");
      HasNetworkAnalystExtensionLicense(updateAppState);
    }

    /// <summary>
    /// On subscribe, registers this module for native callbacks and subscribes to selection, layer,
    /// project and portal events. On unsubscribe, it removes them in reverse order, nulls each
    /// token and unregisters from the native service last.
    /// </summary>
    private void ManageSubscriptionsToActiveElraVoProcessEvents(bool subscribe)
    {
      if (subscribe)
      {
        (NativeService as IDesktopServiceRegisterSync)?.Advise(this);
        _onSelectionChagedToken ??= MapSelectionChangedEvent.Subscribe(OnSelectionChangedAsync);
        _onLayersAddedToken ??= LayersAddedEvent.Subscribe(OnLayersAddedAsync);
        _onLayersRemovedToken ??= LayersRemovedEvent.Subscribe(OnLayersRemoved);
        _onProjectOpenedToken ??= ProjectOpenedEvent.Subscribe(OnProjectOpened);
        _onProjectClosedToken ??= ProjectClosedEvent.Subscribe(OnProjectClosed);
        _onProjectCloseCanceledToken ??= ProjectCloseCanceledEvent.Subscribe(OnProjectCloseCanceled);
        _onProjectClosingToken ??= ProjectClosingEvent.Subscribe(OnProjectClosing);
        // The three portal tokens are assigned directly rather than with ??=.
        _onPortalConnectionRemovedToken = PortalConnectionRemoveEvent.Subscribe(OnPortalConnectionRemoved);
        _onPortalAvailableStateEventToken
          = PortalAvailableStateEvent.Subscribe(OnPortalAvailableStateChanged);
        _onPortalSignedOnEventToken = AGOLSignOnEvent.Subscribe(OnPortalSignOnChanged);

        return;
      }

      // Each unsubscribe runs only when its token is set, so calling this twice with false is
      // harmless for the events.
      if (_onPortalSignedOnEventToken != null)
        AGOLSignOnEvent.Unsubscribe(OnPortalSignOnChanged);
      _onPortalSignedOnEventToken = null;
      if (_onPortalAvailableStateEventToken != null)
        PortalAvailableStateEvent.Unsubscribe(OnPortalAvailableStateChanged);
      _onPortalAvailableStateEventToken = null;
      if (_onPortalConnectionRemovedToken != null)
        PortalConnectionRemoveEvent.Unsubscribe(OnPortalConnectionRemoved);
      _onPortalConnectionRemovedToken = null;
      if (_onProjectClosingToken != null)
        ProjectClosingEvent.Unsubscribe(OnProjectClosing);
      _onProjectClosingToken = null;
      if (_onProjectCloseCanceledToken != null)
        ProjectCloseCanceledEvent.Unsubscribe(OnProjectCloseCanceled);
      _onProjectCloseCanceledToken = null;
      if (_onProjectClosedToken != null)
        ProjectClosedEvent.Unsubscribe(OnProjectClosed);
      _onProjectClosedToken = null;
      if (_onProjectOpenedToken != null)
        ProjectOpenedEvent.Unsubscribe(OnProjectOpened);
      _onProjectOpenedToken = null;
      if (_onLayersRemovedToken != null)
        LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
      _onLayersRemovedToken = null;
      if (_onLayersAddedToken != null)
        LayersAddedEvent.Unsubscribe(OnLayersAddedAsync);
      _onLayersAddedToken = null;
      if (_onSelectionChagedToken != null)
        MapSelectionChangedEvent.Unsubscribe(OnSelectionChangedAsync);
      _onSelectionChagedToken = null;

      (NativeService as IDesktopServiceRegisterSync)?.Unadvise();
    }

    /// <summary>
    /// On subscribe, hooks map, pane, member-property, solver and connection-data events. Outside
    /// test mode it also attaches the selection handler to the table of contents' layer and
    /// standalone-table selections, and initialises the default analysis context. On unsubscribe,
    /// it detaches the collection handlers before releasing the event tokens.
    /// </summary>
    private async void ManageSubscriptionsToActiveProjectEvents(bool subscribe)
    {
      if (subscribe)
      {
        //subscribe and initialize for network dataset layers
        _onActivePaneChangedToken ??= ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
        _onActiveMapChangedToken ??= ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged);
        _onMapMemberPropertiesChangedToken ??= MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged);
        _onLayerSolverChangedToken
          ??= LayerSolverDefinitionChangedEvent.Subscribe(OnLayerSolverDefinitionChanged);
        _onActiveNetworkConnectionDataChangedToken 
          ??= NetworkConnectionDataChangedEvent.Subscribe(OnActiveNetworkConnectionDataChanged);

        //subscribe and initialize for selected network layers
        if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
        {
          var internalTOCMV = MappingInternal.ActiveTOC;
          bool foundNetworkLayer = false;
          if (internalTOCMV != null)
        {
            // Attaches only when no collection is stored yet, so repeated subscribe calls do not
            // stack handlers.
            if (_notifyCollectionLayerSelectionChanged == null)
            {
              _notifyCollectionLayerSelectionChanged = internalTOCMV.SelectedLayers;
              if (_notifyCollectionLayerSelectionChanged != null)
              {
                _notifyCollectionLayerSelectionChanged.CollectionChanged += SelectedMapMembersChanged;
                // Despite its name, the flag is set whenever this call newly attached a selection
                // handler, whatever the selection contains.
                foundNetworkLayer = true;
              }
            }

            if (_notifyCollectionStandaloneTableSelectionChanged == null)
            {
              _notifyCollectionStandaloneTableSelectionChanged = internalTOCMV.SelectedStandaloneTables;
              if (_notifyCollectionStandaloneTableSelectionChanged != null)
              {
                _notifyCollectionStandaloneTableSelectionChanged.CollectionChanged += SelectedMapMembersChanged;
                foundNetworkLayer = true;
              }
            }
          }
          // The context is initialised only when this call attached at least one selection
          // handler, so a second subscribe call skips it.
          if (foundNetworkLayer)
          {
            //initialize for network dataset and selected network layers
            await AnalysisContext.InitializeDefaultContextDataAsync(MappingInternal.ActiveMapView,
                                                                    forceRefreshConnectionDatas: false,
                                                                    notifyIfNotSupported: false);
          }
        }
      }
      else
      {
        //unsubscribe for network dataset layers
        if (_notifyCollectionLayerSelectionChanged != null)
          _notifyCollectionLayerSelectionChanged.CollectionChanged -= SelectedMapMembersChanged;
        _notifyCollectionLayerSelectionChanged = null;

        //unsubscribe for selected network layers
        if (_notifyCollectionStandaloneTableSelectionChanged != null)
          _notifyCollectionStandaloneTableSelectionChanged.CollectionChanged -= SelectedMapMembersChanged;
        _notifyCollectionStandaloneTableSelectionChanged = null;

        if (_onActiveNetworkConnectionDataChangedToken != null)
          NetworkConnectionDataChangedEvent.Unsubscribe(OnActiveNetworkConnectionDataChanged);
        _onActiveNetworkConnectionDataChangedToken = null;

        if (_onLayerSolverChangedToken != null)
          LayerSolverDefinitionChangedEvent.Unsubscribe(OnLayerSolverDefinitionChanged);
        _onLayerSolverChangedToken = null;
        if (_onMapMemberPropertiesChangedToken != null)
          MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChanged);
        _onMapMemberPropertiesChangedToken = null;
        if (_onActiveMapChangedToken != null)
          ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapChanged);
        _onActiveMapChangedToken = null;
        if (_onActivePaneChangedToken != null)
          ActivePaneChangedEvent.Unsubscribe(OnActivePaneChanged);
        _onActivePaneChangedToken = null;
      }
    }

    /// <summary>
    /// Filled on first access through NetworkDatasetLayerService, which also registers the module
    /// for renderer callbacks at that moment.
    /// </summary>
    private INetworkDatasetLayerService _networkDatasetLayerService = null;
    internal static INetworkDatasetLayerService NetworkDatasetLayerService
    {
      get
      {
        // Advise runs once, together with the first successful assignment, so callbacks are
        // registered exactly when the service is first used.
        if (Singleton._networkDatasetLayerService == null)
        {
          Singleton._networkDatasetLayerService = ServiceManager.Find<INetworkDatasetLayerService>();
          (Singleton._networkDatasetLayerService as IDesktopServiceRegisterSync).Advise(Singleton);
        }
        return Singleton._networkDatasetLayerService;
      }
    }

    /// <summary>
    /// The project becomes an ID, the map becomes its URI or an empty string, and a null layer
    /// array becomes empty. COM errors are translated without an additional message, so the text
    /// comes from the resource for the code or from the COM message.
    /// </summary>
    internal static Task<string[]> QuerySymbologyTravelModeContextsAsync(Project project, Map map, Layer[] layers, Progressor progressor)
    {
      int projectID = project is not null ? project.GetID() : -1;
      var mapPath = map?.URI ?? string.Empty;
      var layerPaths = layers?.Select(lyr => lyr.URI)?.ToArray() ?? [];
      return QueuedTask.Run(() =>
      {
        try
        {
          return NetworkDatasetLayerService.QuerySymbologyTravelModeContexts(projectID, mapPath, layerPaths);
        }
        catch (COMException com)
        {
          throw TranslateException(com);
        }
      }, progressor);
    }

    /// <summary>
    /// Single-layer form that takes a repository ID and paths directly, with the same translation
    /// of COM errors.
    /// </summary>
    internal static Task<string> QuerySymbologyTravelModeContextAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return NetworkDatasetLayerService.QuerySymbologyTravelModeContext(repositoryID, mapPath, layerPath);
        }
        catch (COMException com)
        {
          throw TranslateException(com);
        }
      }, progressor);
    }

    /// <summary>
    /// The travel mode context is passed as XML without any check here. COM errors are translated.
    /// </summary>
    internal static Task SetSymbologyTravelModeContextAsync(int repositoryID, string mapPath, string layerPath, string travelModeContextXml, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          NetworkDatasetLayerService.SetSymbologyTravelModeContext(repositoryID, mapPath, layerPath, travelModeContextXml);
        }
        catch (COMException com)
        {
          throw TranslateException(com);
        }
      }, progressor);
    }

    /// <summary>
    /// Forwards the toggle for the given layer and translates COM errors.
    /// </summary>
    internal static Task SetSymbologyAreRestrictionStatusRenderersClassifiedByPreferenceLevelAsync(int repositoryID, string mapPath, string layerPath, bool updatedToggleValue, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          NetworkDatasetLayerService.SetSymbologyAreRestrictionStatusRenderersClassifiedByPreferenceLevel(repositoryID, mapPath, layerPath, updatedToggleValue);
        }
        catch (COMException com)
        {
          throw TranslateException(com);
        }
      }, progressor);
    }

    /// <summary>
    /// Returns the deserialised renderer together with the raw XML. Blank XML gives a null
    /// renderer, with the XML passed through unchanged.
    /// </summary>
    internal static Task<(CIMNetworkDatasetRenderer, string)>
      SetRendererTypeOfNetworkDatasetLayerRendererTargetAsync(
        int repositoryID, string mapPath, string layerPath, int rendererTargetIndex, string rendererType, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          string renderersXml = NetworkDatasetLayerService.SetRendererTypeOfNetworkDatasetLayerRendererTarget(repositoryID, mapPath, layerPath, rendererTargetIndex, rendererType);
          CIMNetworkDatasetRenderer ndRenderer = null;
          if (!string.IsNullOrWhiteSpace(renderersXml))
          {
            ndRenderer = XmlUtil.DeserializeXMLEx<CIMNetworkDatasetRenderer>(renderersXml, false);
          }
          return (ndRenderer, renderersXml);
        }
        catch (COMException com)
        {
          throw TranslateException(com);
        }
      }, progressor);
    }

    /// <summary>
    /// Replaces the renderer at the target index with the given XML, translating COM errors, which
    /// include the replace-renderer codes.
    /// </summary>
    internal static Task ReplaceRendererOfNetworkDatasetLayerRendererTargetAsync(int repositoryID, string mapPath, string layerPath, int rendererTargetIndex, string rendererXml, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          NetworkDatasetLayerService.ReplaceRendererOfNetworkDatasetLayerRendererTarget(repositoryID, mapPath, layerPath, rendererTargetIndex, rendererXml);
        }
        catch (COMException com)
        {
          throw TranslateException(com);
        }
      }, progressor);
    }

    /// <summary>
    /// The three legend-class updates replace any COMException with a plain Exception carrying a
    /// fixed message. The legend group and class indexes are forwarded unchecked.
    /// </summary>
    internal static Task UpdateNetworkDatasetLayerLegendClassSymbolAsync(int repositoryID, string mapPath, string layerPath, int legendGroupIndex, int legendClassIndex, string symbolXml, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          NetworkDatasetLayerService.UpdateNetworkDatasetLayerLegendClassSymbol(repositoryID, mapPath, layerPath, legendGroupIndex, legendClassIndex, symbolXml);
        }
        catch (COMException)
        {
          throw new Exception("Failed to update network dataset layer symbol");
        }
      }, progressor);
    }

    /// <summary>
    /// Same pattern for the legend class label.
    /// </summary>
    internal static Task UpdateNetworkDatasetLayerLegendClassLabelAsync(int repositoryID, string mapPath, string layerPath, int legendGroupIndex, int legendClassIndex, string label, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          NetworkDatasetLayerService.UpdateNetworkDatasetLayerLegendClassLabel(repositoryID, mapPath, layerPath, legendGroupIndex, legendClassIndex, label);
        }
        catch (COMException)
        {
          throw new Exception("Failed to update network dataset layer legend class label");
        }
      }, progressor);
    }

    /// <summary>
    /// Same pattern for the legend class description.
    /// </summary>
    internal static Task UpdateNetworkDatasetLayerLegendClassDescriptionAsync(int repositoryID, string mapPath, string layerPath, int legendGroupIndex, int legendClassIndex, string description, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          NetworkDatasetLayerService.UpdateNetworkDatasetLayerLegendClassDescription(repositoryID, mapPath, layerPath, legendGroupIndex, legendClassIndex, description);
        }
        catch (COMException)
        {
          throw new Exception("Failed to update network dataset layer legend class description");
        }
      }, progressor);
    }

    /// <summary>
    /// Native callback. It acts only when the repository ID equals the current project's ID and the
    /// layer ID resolves to a network dataset layer, and then hands the new renderer XMLs to that
    /// layer.
    /// </summary>
    void INetworkDatasetLayerSync.OnLayerRenderersChanged(int repositoryID, int layerID, string layerPath, string[] rendererXMLs)
    {
      var project = Project.Current;
      var activeProject = project.GetID();
      if (repositoryID != activeProject)
        return;

      if (MappingInternal.GetLayer(layerID) is not NetworkDatasetLayer layer)
        return;

      ((IInternalNetworkDatasetLayer)layer).RenderersChanged(rendererXMLs);
    }

    /// <summary>
    /// Attaches SelectedLayersChanged only when the active table of contents and its layer
    /// selection both exist. The cast requires the selection to raise collection-change
    /// notifications.
    /// </summary>
    private void InitializeSelectedLayersChangedEvent()
    {
      if (MappingInternal.ActiveTOC == null)
        return;

      if (MappingInternal.ActiveTOC.SelectedLayers == null)
        return;

      ((INotifyCollectionChanged)MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged += SelectedLayersChanged;
    }

    /// <summary>
    /// Detaches the same handler, with a null guard at every step from the mapping module down to
    /// the selection.
    /// </summary>
    private void UninitializeSelectedLayersChangedEvent()
    {
      if (MappingInternal == null)
        return;

      if (MappingInternal.ActiveTOC == null)
        return;

      if (MappingInternal.ActiveTOC.SelectedLayers == null)
        return;

      ((INotifyCollectionChanged)MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged -= SelectedLayersChanged;
    }

    /// <summary>
    /// Ignores events while a project is closing or when anything other than exactly one layer is
    /// selected.
    /// </summary>
    private void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (ProjectClosing)
        return;

      if (MappingInternal.ActiveTOC.SelectedLayers.Count != 1)
        return;

      _ = MappingInternal.ActiveTOC.SelectedLayers.First() as NetworkDatasetLayer;
    }
  }
}
