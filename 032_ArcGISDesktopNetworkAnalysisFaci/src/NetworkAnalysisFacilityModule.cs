/*
 * Runs the utility network add-in module. Initialize creates the facility context, registers the
 * module with the analyst service and prepares per-map state; Uninitialize undoes these steps.
 * Static accessors find this module and the sibling editing, mapping and network diagram modules
 * on demand. The helpers map COM error codes to typed exceptions, run commands by plug-in ID and
 * switch the "DisplayContent" display filter on the active map's layers. They also open the
 * association and unit ID panes and call the service's unit ID operations on the QueuedTask
 * thread. Most helpers read the active map view through MappingInternal, so they expect a map view
 * to be open.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    public partial class NetworkAnalysisFacilityModule : Module, ServiceContracts.IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule, IUtilityNetworkLayerFinder
    {
        private ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressorSource cps;

        /// <summary>
        /// Set by the constructor and read by the Singleton property. It holds the most recently
        /// built instance of this module.
        /// </summary>
        private static NetworkAnalysisFacilityModule _thisSingleton;

        /// <summary>
        /// Created in Initialize and set back to null in Uninitialize. A failure to create it makes
        /// Initialize return false.
        /// </summary>
        private NetworkAnalysisFacilityContext _networkAnalysisFacilityContext;
        /// <summary>
        /// Guards Initialize and Uninitialize so that repeated calls do no work twice.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// Filled on first use by FacilityNetworkAnalystService and then reused.
        /// </summary>
        private ServiceContracts.IFacilityNetworkAnalystService _networkAnalysisFacilityService = null;
        private string _startingLocationsPath;
        private string _barriersPath;
        private string _stoppingLocationsPath;

        internal ArcGIS.Desktop.NetworkAnalysis.Facility.Tools.NetElementInfo _netElementInfo;

        /// <summary>
        /// Binds the Win32 call that writes the screen cursor position into a POINT.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT pt);

        internal NetworkAnalysisFacilityModule()
        {
            // store the last initialized mapping module (similar to MappingModule)
            _thisSingleton = this;
        }
        protected override bool Initialize()
        {
            // Initialize can be called again after success. The second call returns at once and
            // does not rebuild the dictionaries.
            if (_initialized)
                return true;

            // The base module must initialize first. If it fails, nothing below runs and
            // _initialized stays false.
            if (!base.Initialize())
                return false;

            // If the context cannot be built, initialization is reported as failed, and later
            // calls will try again.
            try
            {
                _networkAnalysisFacilityContext = new NetworkAnalysisFacilityContext();
            }
            catch
            {
                return false;
            }

            // The module implements the service's sync contract, so it registers itself as the
            // callback target. The as-cast skips this step when the service is missing or does not
            // support registration.
            var serviceSync = FacilityNetworkAnalystService as ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync;
            if (serviceSync != null)
                serviceSync.Advise(this);

            //When the Network analyst module is initialized ensure that the 
            //network diagram is also initialized as we need it to check the state t
            FrameworkApplication.FindModule("esri_networkdiagrams_module");
            // Per-map state starts empty on every successful initialization. Uninitialize later
            // walks MapAndActiveContainer to leave container editing mode.
            MapAndActiveContainer = new Dictionary<string, ContainmentViewSettings>();
            EnabledAssociationsViews = new Dictionary<Tuple<int, string>, AssociationsViewSettingsInfo>();
            TracingGraphics = new Dictionary<string, List<TracingFlag>>();

            // No container is active at startup, so the active-container state is switched off
            // until a map enters container editing.
            ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_networkanalysis_utility_active_container_state");

            // Set only after every step above has succeeded.
            _initialized = true;
            return true;
        }

        protected override void Uninitialize()
        {
            // The base teardown runs even when this module never finished initializing.
            base.Uninitialize();

            // Nothing below was set up unless Initialize reached its end.
            if (!_initialized)
                return;

            if (_networkAnalysisFacilityContext != null)
                _networkAnalysisFacilityContext = null;

            //deactivate all map views that were user interface enabled
            foreach (KeyValuePair<string, ContainmentViewSettings> mapAndContainer in MapAndActiveContainer)
                DisableContainerEditingMode(mapAndContainer.Key, Progressor.None);

            // Mirrors the Advise call in Initialize. Unadvise is skipped when the service is
            // missing or cannot register callbacks.
            var serviceSync = FacilityNetworkAnalystService as ServiceContracts.IFacilityNetworkAnalystService as IDesktopServiceRegisterSync;
            if (serviceSync != null)
                serviceSync.Unadvise();

            _initialized = false;
        }

        //store the last initialized mapping module (similar to MappingModule)
        internal static NetworkAnalysisFacilityModule Singleton
        {
            // The constructor normally sets the field. If it is still null, FindModule looks the
            // module up by ID, which can load it.
            get
            {
                if (_thisSingleton == null)
                    _thisSingleton = FrameworkApplication.FindModule("esri_networkanalysis_utility_module") as NetworkAnalysisFacilityModule;
                // Each access also looks up the network diagrams module, so that module is loaded
                // before callers use its state.
                FrameworkApplication.FindModule("esri_networkdiagrams_module"); //Bootstrap NetworkDiagramsModule
                return _thisSingleton;
            }
        }

        internal ServiceContracts.IFacilityNetworkAnalystService FacilityNetworkAnalystService
        {
            get
            {
                // The lookup repeats on every access while ServiceManager returns null, and the
                // result is cached once one is found.
                if (_networkAnalysisFacilityService == null)
                    _networkAnalysisFacilityService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<ServiceContracts.IFacilityNetworkAnalystService>();
                return _networkAnalysisFacilityService;
            }
        }

        #region IInternalNetworkAnalysisFacilityModule

        /// <summary>
        /// Opens the named options property sheet on the requested page.
        /// </summary>
        void IInternalNetworkAnalysisFacilityModule.ShowOptionsSheet(string optionsSheetID, string defaultPageID)
        {
            // The sheet receives one parameter, an empty dictionary, which the pages can fill.
            var dict = new Dictionary<string, object>();

            object[] param = { dict };
            PropertySheet.ShowDialog(optionsSheetID, defaultPageID, param);
        }
        #endregion IInternalNetworkAnalysisFacilityModule

        #region IUtilityNetworkLayerFinder
        /// <summary>
        /// Both interface members forward to the class methods of the same name, so the interface
        /// shares their behavior.
        /// </summary>
        UtilityNetworkLayer IUtilityNetworkLayerFinder.GetSelectedUtilityNetworkLayerInMap(Map map) => GetSelectedUtilityNetworkLayerInMap(map);

        UtilityNetworkLayer IUtilityNetworkLayerFinder.FindUtilityNetworkLayer(Map map) => FindUtilityNetworkLayer(map);
        #endregion IUtilityNetworkLayerFinder

        #region Internal helpers
        /// <summary>
        /// Exposes the singleton through its internal interface.
        /// </summary>
        internal static IInternalNetworkAnalysisFacilityModule InternalNetworkAnalysisFacilityModule
        {
            get { return NetworkAnalysisFacilityModule.Singleton; }
        }

        internal static IInternalEditingModule EditingInternal
        {
            get 
            {
                // Returns null unless the editing module's state is present, so callers must check
                // for null before use.
                if (!FrameworkApplication.State.Contains("esri_editing_EditingModule"))
                    return null;
                return FrameworkApplication.FindModule("esri_editing_EditingModule") as IInternalEditingModule; 
            }
        }

        internal static Internal.Mapping.IInternalMappingModule MappingInternal
        {
            get
            {
                // Returns null when the "esri_mapping" state is missing. Callers in this file read
                // ActiveMapView from the result directly.
                if (!FrameworkApplication.State.Contains("esri_mapping"))
                    return null;
                return FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule;
            }
        }

        internal static Internal.Core.IInternalNetworkDiagramsHelper InternalNetworkDiagramsHelper
        {
            get
            {
                // Returns null unless the network diagrams module's state is present.
                if (!FrameworkApplication.State.Contains("esri_networkdiagrams_module"))
                    return null;
                return FrameworkApplication.FindModule("esri_networkdiagrams_module") as Internal.Core.IInternalNetworkDiagramsHelper;
            }
        }

        /// <summary>
        /// Holds association view settings for each pairing of viewer and map, keyed by the viewer
        /// ID and the map URI of the active map view.
        /// </summary>
        internal static AssociationsViewSettingsInfo ViewAssociationsProperties
        {
            get
            {
                // With no active map view, the getter returns default settings that are not stored
                // anywhere.
                if (MappingInternal.ActiveMapView == null)
                    return new AssociationsViewSettingsInfo();
                AssociationsViewSettingsInfo options;
                // One map shown in two viewers gives two keys, for example (1, uri) and (2, uri),
                // and so two separate settings entries.
                var mapCache = new Tuple<int, string>(MappingInternal.ActiveMapView.ViewerID, MappingInternal.ActiveMapView.MapURI);
                if (EnabledAssociationsViews.TryGetValue(mapCache, out options))
                    return options;
                // When no entry exists, the getter builds settings from the active view but does
                // not store them. Changes to them last only once they are assigned back through
                // the setter.
                return new AssociationsViewSettingsInfo(MappingInternal.ActiveMapView);
            }

            // The setter reads the active map view with no null check, so it needs an active map
            // view.
            set
            {
                var options = value;
                AssociationsViewSettingsInfo oldOptions;
                var mapCache = new Tuple<int, string>(MappingInternal.ActiveMapView.ViewerID, MappingInternal.ActiveMapView.MapURI);
                // For a key that already exists, only Settings is copied onto the stored object.
                // Anyone holding that object sees the new values, and the passed-in instance is
                // not stored.
                if (EnabledAssociationsViews.TryGetValue(mapCache, out oldOptions))
                    oldOptions.Settings = options.Settings;
                else
                    EnabledAssociationsViews.Add(mapCache, options);
            }
        }
        #endregion Internal helpers

        /// <summary>
        /// The module always reports that it may be unloaded.
        /// </summary>
        protected override bool CanUnload()
        {
            return true;
        }

        #region Helpers

        /// <summary>
        /// Turns a COMException into a typed exception, using the callback passed to
        /// ExceptionTranslator.Translate.
        /// </summary>
        internal static Exception Translate(System.Runtime.InteropServices.COMException e)
        {
            // Each listed HRESULT maps to a specific exception type and resource message. Some
            // keep the COM exception as the inner exception and some do not. A code not in the
            // list becomes a plain Exception with the COM message and no inner exception.
            return ExceptionTranslator.Translate(e, hr =>
            {
                if (hr == -2147467260)
                    return new OperationCanceledException(e.Message, e);
                if (hr == -2147208525)
                    return new SubtypeIsNotACircuitSourceException(Properties.Resources.FDO_E_SUBTYPE_DOES_NOT_SUPPORT_SUBNETWORK_CONTROLLER, e);
                if (hr == -2147212681)
                    return new InvalidSourceNameException(Properties.Resources.FDO_E_NETWORK_SOURCE_INVALID_NAME, e);
                if (hr == -2147208933)
                    return new NoSelectedContainersException(Properties.Resources.FDO_E_NO_ACTIVE_CONTAINER_FEATURE);
                if (hr == -2147208934)
                    return new ContainerSelectionSetException(Properties.Resources.FDO_E_INVALID_CONTAINER_FEATURE_ID, e);
                if (hr == -2147467259)
                    return new Exception(Properties.Resources.E_FAIL, e);
                if (hr == -2147219118)
                    return new Exception(Properties.Resources.FDO_E_ROW_NOT_FOUND);
                if (hr == -2147208925)
                    return new SelectionException(Properties.Resources.FDO_E_NO_CONTENT);
                if (hr == -2147208924)
                    return new SelectionException(Properties.Resources.FDO_E_INVALID_CONTENT_FEATURE_ID);
                if (hr == -2147208931)
                    return new InvalidSourceNameException(Properties.Resources.FDO_E_INVALID_SOURCE_ID, e);
                if (hr == -2147208944)
                    return new ContainerSelectionSetException(Properties.Resources.FDO_E_INVALID_ASSOCIATION_PARAMETERS, e);
                if (hr == -2147208932)
                    return new InvalidSourceNameException(Properties.Resources.FDO_E_SOURCE_NOT_IN_CONTAINER_SET, e);
                if (hr == -2147208603)
                    return new TracingPointsErrorException(Properties.Resources.FDO_E_DEFAULT_GEODATABASE_FOR_TRACE_LOCATIONS_REQUIRED);
                if (hr == -2147208589)
                    return new AssociationRoleException(Properties.Resources.FDO_E_FEATURE_HAS_NO_ASSOCIATION_ROLE);
                if (hr == -2147208541)
                    return new AssociationRoleException(Properties.Resources.FDO_E_FEATURE_DOES_NOT_HAVE_RULE);
                if (hr == -2147208607)
                    return new InvalidSourceNameException(Properties.Resources.FDO_E_SUBNETWORK_CONTROLLER_NAME_ALREADY_EXISTS, e);
                if (hr == -2147208563)
                    return new TerminalConnectionsErrorException(Properties.Resources.FDO_E_DEVICE_MUST_BE_CONNECTED_TO_LINE);
                if (hr == -2147210909)
                    return new TerminalConnectionsErrorException(Properties.Resources.FDO_E_INVALID_NETWORK_FEATURE_CLASS_USAGE_TYPE);
                if (hr == -2147212715)
                    return new TerminalConnectionsErrorException(Properties.Resources.FDO_E_INVALID_NETWORK_SOURCE);
                if (hr == -2147208537)
                    return new TerminalConnectionsErrorException(Properties.Resources.FDO_E_DEVICE_MUST_HAVE_MORE_THAN_ONE_TERMINAL);
                if (hr == -2147208935)
                    return new InvalidSourceNameException(Properties.Resources.FDO_E_NO_VALID_SUBNETWORK_CONTROLLERS_FOUND, e);
                if (hr == -2147208481)
                    return new InvalidSourceNameException(Properties.Resources.FDO_E_TERMINAL_CONFIGURATION_HAS_INVALID_USAGE_TYPE, e);
                if (hr == -2147208475)
                    return new InvalidSourceNameException(Properties.Resources.FDO_E_COINCIDENT_FROM_TO_ASSOCIATION_FOUND, e);
                if (hr == -2147208476)
                    return new Exception(Properties.Resources.FDO_E_SUPPORT_MIDSPAN_ONLY_ON_ANY_VERTEX, e);
                else
                    return new Exception(e.Message);
            });
        }

        /// <summary>
        /// Resolves the executor for the plug-in and runs it at once, returning the task of that
        /// run.
        /// </summary>
        internal static Task SetCurrentTool(string plugInID)
        {
            var executor = GetCommandExecutor(plugInID);

            return executor.Invoke();
        }

        /// <summary>
        /// Given a dock pane id, return the command that activates it (or the command itself if the id is for a button).
        /// </summary>
        /// <param name="plugInID">A dock pane or button id.</param>
        /// <returns>A command.</returns>
        /// <remarks>
        /// When passing a dock pane it is expected that an appropriate command is associated with that dock pane, and that the
        /// command is in the same assembly as the dock pane.  That it, they come in pairs.
        /// </remarks>
        internal static Func<Task> GetCommandExecutor(string plugInID)
        {
            // Gets the wrapper for the plug-in. The fallback below uses it when the framework
            // returns no command executor for the ID.
            var plugInWrapper = FrameworkApplication.GetPlugInWrapper(plugInID, true);
            var executor = FrameworkApplication.ExecuteCommand(plugInID);
            // With no framework executor, the fallback runs the wrapper as an ICommand with a null
            // parameter, if it is one. Otherwise it does nothing and returns a completed task.
            if (executor == null)
            {
                executor = () =>
                {
                    ICommand command = plugInWrapper as ICommand;
                    if (command != null)
                        command.Execute(null);

                    return Task.CompletedTask;
                };
            }

            // Callers receive a wrapper delegate, so the chosen executor runs only when the
            // returned function is invoked.
            return () =>
            {
                return executor();
            };
        }

        /// <summary>
        /// Set the definition filter for layers under the feature layer.
        /// This is executed on QueuedTask pool performing a series of read operations to fetch the field names and the feature layer definition 
        /// within a map query read-only context.
        /// </summary>
        /// <param name="layer">Feature / Annotation / Dimension / Relationship / Geometric Network / Network Diagram layer.</param>
        /// <param name="enable">When true display filter would be set otherwise it would be reset.</param>
        /// <returns></returns>
        private async System.Threading.Tasks.Task SetLayersDisplayFilterAsync(Layer layer, bool enable)
        {
            // Only layers whose fields include "AssociationStatus", matched without regard to
            // case, are treated as utility network layers. Layers without field descriptions are
            // skipped silently.
            var fieldDescriptions = await ((IInternalMapMember)layer).GetFieldDescriptions();
            //determine and bail if the display filter can't be applied as the utility network can't be inferred.
            if (fieldDescriptions == null ||
                !fieldDescriptions.Any(fd => { return fd.Name.Equals("AssociationStatus", StringComparison.CurrentCultureIgnoreCase); }))
                return;
            // The warning is built on every path but posted only when enabling, so disabling
            // filters on an unsuitable layer raises no toast.
            var notification = new Notification();

            var so = layer.GetDefinition();
            // Only basic feature layer definitions are changed. Any other definition leaves the
            // layer untouched.
            if (so is CIMBasicFeatureLayer)
            {
                var basicFeatureLayer = so as CIMBasicFeatureLayer;
                string utilityNetworkDisplayFilter = "DisplayContent";

                // A layer whose filters are set by scale is left as it is, because switching to a
                // named filter would replace the by-scale setup.
                if (basicFeatureLayer.DisplayFiltersType == DisplayFilterType.ByScale)
                {
                    notification.Title = Resources.EnableDisplayFilters_ErrorTitle;
                    notification.Message = string.Format(Resources.EnableDisplayFilter_ByScaleError, basicFeatureLayer.Name);
                    notification.ImageSource = System.Windows.Application.Current.Resources["Warning_Toast48"] as ImageSource;
                    if (enable)
                        FrameworkApplication.AddNotification(notification);
                    return;
                }
                // The named filter must already be defined on the layer. This method only selects
                // it and never creates it.
                if (basicFeatureLayer.DisplayFilterChoices == null ||
                    basicFeatureLayer.DisplayFilterChoices.Length == 0 ||
                    !basicFeatureLayer.DisplayFilterChoices.Any(df =>
                    {
                        return df.Name.Equals(utilityNetworkDisplayFilter, StringComparison.CurrentCultureIgnoreCase);
                    }))
                {
                    notification.Title = Resources.EnableDisplayFilters_ErrorTitle;
                    notification.Message = string.Format(Resources.EnableDisplayFilter_FilterNotFound, utilityNetworkDisplayFilter, basicFeatureLayer.Name);
                    notification.ImageSource = System.Windows.Application.Current.Resources["Warning_Toast48"] as ImageSource;
                    if (enable)
                        FrameworkApplication.AddNotification(notification);
                    return;
                }
                // Enabling turns display filters on and selects "DisplayContent". Disabling only
                // clears the selected name and leaves EnableDisplayFilters as it was.
                if (enable)
                {
                    basicFeatureLayer.EnableDisplayFilters = true;
                    basicFeatureLayer.DisplayFilterName = utilityNetworkDisplayFilter;
                }
                else
                {
                    basicFeatureLayer.DisplayFilterName = string.Empty;
                }
                // The changed definition takes effect only when it is written back to the layer.
                layer.SetDefinition(basicFeatureLayer);
            }
        }
        /// <summary>
        /// Set the display filters for the current map view
        /// </summary>
        /// <param name="enable">When true, display filters will be enabled otherwise they are disabled.</param>
        /// <returns></returns>
        private Task SetUtilityNetworkDisplayFiltersAsync(bool enable)
        {
            // All work runs on the QueuedTask thread because it reads and writes layer
            // definitions.
            return QueuedTask.Run(async () =>
            {
                try
                {
                    var mapViewInternal = MappingInternal.ActiveMapView;
                    var mapName = mapViewInternal.Map.Name;
                    string notificationTitle;
                    string notificationMessage;
                    if (enable)
                    {
                        notificationTitle = Resources.EnableDisplayFilters_Title;
                        notificationMessage = Resources.EnabledDisplayFilters_Message + mapName;
                    }
                    else
                    {
                        notificationTitle = Resources.DisabledDisplayFilter_Title;
                        notificationMessage = Resources.DisabledDisplayFilters_Message + mapName;
                    }

                    // The success toast is posted before any layer is processed, so it appears
                    // even if a later layer fails.
                    FrameworkApplication.AddNotification(new Notification { Title = notificationTitle, Message = notificationMessage, ImageSource = System.Windows.Application.Current.Resources["Success_Toast48"] as ImageSource });

                    // Top-level layers and the direct children of top-level group layers are
                    // visited. Group layers nested more deeply are passed as single layers and are
                    // not searched further.
                    foreach (var layer in mapViewInternal.Map.Layers)
                    {
                        if (layer is GroupLayer)
                        {
                            GroupLayer groupLayer = layer as GroupLayer;
                            foreach (var subLayer in groupLayer.Layers)
                            {
                                await SetLayersDisplayFilterAsync(subLayer, enable);
                            }
                            continue;
                        }
                        await SetLayersDisplayFilterAsync(layer, enable);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are shown to the user in a message box and are not rethrown, so the
                    // returned task completes normally.
                    ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, Resources.Exception_Caption_SetDisplayFilters, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        }
        /// <summary>
        /// Disable all display filters for the current map view
        /// </summary>
        /// <returns></returns>
        internal static Task DisableDisplayFilters()
        {
            // Both static entry points use the singleton and differ only in the enable flag.
            return Singleton.SetUtilityNetworkDisplayFiltersAsync(false);
        }
        /// <summary>
        /// Enable all display filters for the current map view
        /// </summary>
        /// <returns></returns>
        internal static Task EnableDisplayFilters()
        {
            return Singleton.SetUtilityNetworkDisplayFiltersAsync(true);
        }

        /// <summary>
        /// Returns null when the pane cannot be found or is not the expected view model, so callers
        /// must check the result.
        /// </summary>
        internal static async Task<ModifyAssociationsViewModel> ShowModifyAssociationsWindow()
        {
            DockPane modifyPane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyAssociationsPane");

            if (modifyPane == null)
                return null;

            // The dock pane instance is itself the view model, so a cast is enough to reach it.
            ModifyAssociationsViewModel viewModel = modifyPane as ModifyAssociationsViewModel;
            
            if (viewModel == null)
                return null;
            
            modifyPane.Activate();

            // After the pane is activated, it is told to select parent features so that it opens
            // with that selection.
            viewModel.OnSelectParentFeatures();

            return viewModel;
        }

        /// <summary>
        /// Works like ShowModifyAssociationsWindow but with no selection step after activation.
        /// </summary>
        internal static async Task<UnitIDOperationsPaneViewModel> ShowUnitIDOperationsWindow()
        {
            DockPane unitIDOperationsPane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_UnitIDOperationsPane");

            if (unitIDOperationsPane == null)
                return null;

            UnitIDOperationsPaneViewModel viewModel = unitIDOperationsPane as UnitIDOperationsPaneViewModel;

            if (viewModel == null)
                return null;

            unitIDOperationsPane.Activate();

            return viewModel;
        }

        /// <summary>
        /// Returns a code name with a trailing space for the two recognized unit ID error codes and
        /// an empty string for any other code. Callers put it in front of the COM message, for
        /// example "FDO_E_INVALID_UNIT_ID " followed by the message.
        /// </summary>
        private static string TranslateUnitIDCOMError(System.Runtime.InteropServices.COMException e)
        {
            string additionalDetails = "";

            if (e.ErrorCode == -2147208429)
                additionalDetails = "FDO_E_INVALID_UNIT_ID ";
            else if (e.ErrorCode == -2147208413)
                additionalDetails = "FDO_E_OBJECT_NOT_IN_UNIT_CONTAINER ";

            return additionalDetails;
        }

        /// <summary>
        /// Asks the service which features in the active map are unit identifiable and returns its
        /// nine result arrays as one tuple.
        /// </summary>
        internal Task<ValueTuple<int[], int[], int[], string[], long[], int[], int[], ValueTuple<string[], int[]>>> QueryUnitIdentifiable(ServiceContracts.UnitInfo unitInfo)
        {
            // Each array starts empty and is passed by ref. If the service writes nothing, the
            // caller receives empty arrays rather than nulls.
            int[] starts = new int[0];
            int[] ends = new int[0];
            int[] sourceIds = new int[0];
            string[] globalIds = new string[0];
            long[] oids = new long[0];
            int[] firstUnits = new int[0];
            int[] numUnits = new int[0];
            string[] tableNames = new string[0];
            int[] layerIds = new int[0];

            // The service call and the map reads run on the QueuedTask thread. Failures fault the
            // returned task.
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                try
                {
                    var mv = MappingInternal.ActiveMapView;
                    string mapURI = mv.Map.URI;

                    ValueTuple<ServiceContracts.esriBaseNetworkLayerType, string> tuple;
                    ServiceContracts.esriBaseNetworkLayerType baseNetworkLayerType;
                    string baseNetworkLayerPath;

                    tuple = GetBaseNetworkLayerTypeAndPath(mv.Map);

                    baseNetworkLayerType = tuple.Item1;
                    baseNetworkLayerPath = tuple.Item2;

                    // An empty layer path or an unknown layer type stops the query. The exception
                    // thrown here is caught below and wrapped again with the same message.
                    if (baseNetworkLayerPath == string.Empty || baseNetworkLayerType == ServiceContracts.esriBaseNetworkLayerType.esriBNLTUnknown)
                        throw new Exception(ModifyStartingPointsAndBarriersRes.MapTypeNotSupported);

                    // The unit info is passed by ref, so the service can change it along with the
                    // result arrays.
                    Singleton.FacilityNetworkAnalystService.QueryUnitIdentifiable(Project.Current.GetID(),
                         mapURI, baseNetworkLayerPath, ref unitInfo, ref starts, ref ends, ref sourceIds,
                         ref globalIds, ref oids, ref firstUnits, ref numUnits, ref tableNames, ref layerIds);
                }
                catch (COMException e)
                {
                    // COM failures keep the COM message, with a code name put in front for the two
                    // unit ID codes.
                    string details = TranslateUnitIDCOMError(e);
                    throw new Exception(details + e.Message, e);
                }
                catch (Exception e)
                {
                    // Any other failure is wrapped, so callers receive an Exception whose inner
                    // exception is the original.
                    throw new Exception(e.Message, e);
                }

                // Table names and layer ids are the last two of the nine items, as the caller takes them apart.
                return (starts, ends, sourceIds, globalIds, oids, firstUnits, numUnits, tableNames, layerIds);
            });
        }

        /// <summary>
        /// Reserves a block of units for the given unit info. The first unit and the count are
        /// passed through unchanged.
        /// </summary>
        internal Task ReserveUnitID(ServiceContracts.UnitInfo unitInfo, short reservationFirstUnit, short reservationNumUnits)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                try
                {
                    var map = MappingInternal.ActiveMapView.Map;
                    // Calls the service with the map's internal ID and the base network layer path
                    // found for that map.
                    Singleton.FacilityNetworkAnalystService.ReserveUnitID(InternalProjectExtensions.GetID(Project.Current), ((IInternalMap)map).ID,
                        GetBaseNetworkLayerTypeAndPath(map).Item2, ref unitInfo, reservationFirstUnit, reservationNumUnits);
                }
                catch (COMException e)
                {
                    throw new Exception(TranslateUnitIDCOMError(e) + e.Message, e);
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message, e);
                }
            });
        }

        /// <summary>
        /// Changes the number of units held by the given unit info through the service. Errors are
        /// wrapped in the same way as in ReserveUnitID.
        /// </summary>
        internal Task ResizeUnitID(ServiceContracts.UnitInfo unitInfo, short resizedNumUnits)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                try
                {
                    var map = MappingInternal.ActiveMapView.Map;
                    Singleton.FacilityNetworkAnalystService.ResizeUnitID(InternalProjectExtensions.GetID(Project.Current), ((IInternalMap)map).ID,
                        GetBaseNetworkLayerTypeAndPath(map).Item2, ref unitInfo, resizedNumUnits);
                }
                catch (COMException e)
                {
                    Exception translatedException = new Exception(TranslateUnitIDCOMError(e) + e.Message, e);

                    throw translatedException;
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message, e); ;
                }
            });
        }

        /// <summary>
        /// Collects unit info for the current selection in the active map, grouped by map member.
        /// </summary>
        internal Task<List<Tuple<MapMember, List<ServiceContracts.UnitInfo>>>> GetUnitInfoFromSelectionAsync()
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>

            {
                try
                {
                    var mv = MappingInternal.ActiveMapView;
                    int viewID = mv.ViewerID;

                    // The result of GetUNLayer is used first. FindUtilityNetworkLayer is called
                    // only when it returns null.
                    UtilityNetworkLayer networkLayer = GetUNLayer(mv.Map);
                    if (networkLayer == null)
                        networkLayer = FindUtilityNetworkLayer(mv.Map);

                    // The service returns a two-dimensional object array for the selection in the
                    // network layer, given by the layer's URI.
                    Object[,] unitInfoComResult = FacilityNetworkAnalystService.GetUnitInfoFromSelection(Project.Current.GetID(), mv.MapURI, networkLayer.URI);

                    // ProcessUnitInfos turns the raw array into a list of map members, each paired
                    // with its unit infos, using the active map view.
                    return ProcessUnitInfos(unitInfoComResult, mv);
                }
                catch (COMException e)
                {
                    // COM errors go through Translate, so callers receive the typed exception for
                    // known codes.
                    throw NetworkAnalysisFacilityModule.Translate(e);
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message, e); ;
                }
            });
        }

        #endregion Helpers 
    }
}
