/*
 * Opens and reuses Outline Statistics panes for map members, and keeps the module-level state
 * those panes depend on. The command methods start from the active pane, the selected map member
 * or a given member. They refuse raster layers that do not have exactly one band or that lack a
 * raster attribute table. They then either activate an existing pane whose statistics belong to
 * the same layer URI or create one on the active map view, and finally mark the project as
 * modified. The module tracks the last activated Outline Statistics view model and finds its
 * services lazily. It also holds per-URI caches of view models, CIM views and time zone settings,
 * two of which are cleared when the project closes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataEngineering.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// Static command handlers for the add-in; DataEngineeringModule.Commands lazily creates the
    /// one shared instance.
    /// </summary>
    class Commands
    {
        /// <summary>
        /// Creates a pane on the active map view from the layer's URI and name, and activates it
        /// only if CreatePane returned a view model. The open project is marked as modified whether
        /// or not a pane was created.
        /// </summary>
        private static void CreateOutlineStatisticsViewPane(MapMember layer)
        {
            OutlineStatisticsViewModel PaneVM = OutlineStatisticsViewModel.CreatePane(MapView.Active, layer.URI, layer.Name);
            if (PaneVM is not null)
                PaneVM.Activate();

            if (Project.Current is not null)
                Project.Current.SetDirty(true);
        }

        /// <summary>
        /// Acts only when the active pane is an Outline Statistics pane, because the `as` cast
        /// yields null for any other pane. It takes that pane's map member and, if the mapping
        /// module implements IInternalDesignView, opens the Fields view for it. A null or empty
        /// fieldName passes a null field array; otherwise the single name is wrapped, so "POP"
        /// becomes { "POP" }.
        /// </summary>
        public static async void OpenFieldsView(string fieldName = "")
        {
            OutlineStatisticsViewModel? VM;

            VM = FrameworkApplication.Panes.ActivePane as OutlineStatisticsViewModel;
            if (VM is not null)
            {
                MapMember layer = VM.GetMapMember();
                if (DataEngineeringModule.Mapping is not null)
                {
                    string[]? field = null;
                    if (fieldName != "" && fieldName != null)
                    {
                        field = new string[1]{ fieldName };
                    }
                    IInternalDesignView? designView = DataEngineeringModule.Mapping as IInternalDesignView;
                    if (designView is not null)
                        await designView.OpenFieldsViewFromMapMemberAsync(layer, field);
                }
            }
        }

        /// <summary>
        /// Shows the framework help topic identified by a fixed ID.
        /// </summary>
        public static void OpenDEHelp()
        {

            FrameworkApplication.ShowHelpTopic("120002713");
        }

        /// <summary>
        /// Opens the attribute table of the active Outline Statistics pane's map member with all
        /// records shown. It does nothing when the active pane is another kind, the member is null,
        /// or TableManager reports that no table pane can be opened for it.
        /// </summary>
        public static void OpenTable()
        {
            OutlineStatisticsViewModel? VM;

            VM = FrameworkApplication.Panes.ActivePane as OutlineStatisticsViewModel;
            if (VM is not null)
            {
                MapMember layer = VM.GetMapMember();
                if (layer is not null && TableManager.CanOpenTablePane(layer))
                    TableManager.OpenTablePane(layer, TableViewMode.eAllRecords);
            }
        }

        /// <summary>
        /// Opens statistics for the map member selected in the contents. It reuses a pane already
        /// bound to that layer's URI or creates one on the active map view, and returns without any
        /// message when nothing is selected.
        /// </summary>
        internal static async void OpenOutlineStatisticsViewPane()
        {
            MapMember layer = DEUtils.GetSelectedMapMember();
            if (layer == null)
                return;

            // A raster layer must pass two checks before any pane is opened: exactly one band,
            // then a raster attribute table. Each failure shows a message and ends the command.
            if(layer as BasicRasterLayer != null)
            {
                // The band count is read inside QueuedTask.Run and waited for through Result. A
                // layer with no raster yields -1, so it also fails the single-band test and gets
                // the same warning.
                int countBands = QueuedTask.Run(() =>
                {
                    Raster? raster = ((BasicRasterLayer)layer)?.GetRaster();
                    if (raster is null)
                        return -1;
                    return raster.GetBandCount();
                }).Result;
                if(countBands != 1)
                {
                    DialogManager.ShowMessageBox(
                        LocalResources.DEResources.SingleBandRasterWarning,
                        LocalResources.DEResources.DataEngineering,
                        MessageBoxButton.OK,
                        MessageBoxImage.None);
                    return;
                }
                // Shows the prompt for building a raster attribute table instead of opening the
                // pane; the false argument is passed through unchanged.
                if (!DEUtils.HasRAT((BasicRasterLayer)layer))
                {
                    await DEUtils.ShowCreateRATToolMessageBox(
                        LocalResources.DEResources.BuildRatPopup_NoRatOpeningDE,
                        layer.URI, false);
                    return;
                }
            }

            bool found = false;
            OutlineStatisticsViewModel outlineViewModel = null!;
            // Instance IDs of matching panes are gathered first, then each pane is fetched again
            // by its ID in a second loop.
            IList<uint> viewsHandles = new List<uint>();

            foreach (var pane in FrameworkApplication.Panes)
            {
                // Matching is on content ID, so every open Outline Statistics pane is checked, not
                // only the active one.
                if (pane.ContentID == OutlineStatisticsViewModel.ViewPanelID)
                    viewsHandles.Add((uint)pane.InstanceID);
            }

            // The first pane whose statistics name this layer's URI as their parent ends the
            // search. If none matches, found stays false and outlineViewModel holds the last pane
            // examined, which the creation branch below replaces.
            foreach (uint v in viewsHandles)
            {
                var item = FrameworkApplication.Panes.FindPane((int)v);
                outlineViewModel = item as OutlineStatisticsViewModel;

                if (outlineViewModel.OutStats is not null &&
                    outlineViewModel.OutStats.ParentLayer == layer.URI)
                {
                    found = true;
                    break;
                }
            }

            if (!found && layer != null)
            {
                // if not found getactive View...
                if (MapView.Active is not null)
                {
                    // A new pane needs an active map view; without one the method returns before
                    // the project is marked as modified.
                    outlineViewModel = OutlineStatisticsViewModel.CreatePane(
                        MapView.Active, layer.URI, layer.Name);


                    if (outlineViewModel is not null)
                    {
                        // Starts statistics retrieval for the layer without awaiting it. A
                        // separate OutlineStatistics object then has its fields loaded before the
                        // pane is activated.
                        DEUtils.GetOutStatAsync(layer);

                        var outStat = new OutlineStatistics(layer);
                        await outStat.ObtainFields();

                        outlineViewModel.Activate();
                    }
                }
                else
                    return;
            }
            else
            {
                // if found activate the pane
                outlineViewModel.Activate();
            }

            // Reached after either activation path, so reusing an existing pane also marks the
            // project as modified.
            if (Project.Current is not null)
                Project.Current.SetDirty(true);
        }
    }


    /// <summary>
    /// Add-in module that implements the internal data engineering interface and the service
    /// callback. The constructor stores the instance in _this so that static members such as
    /// ActiveOutStatPaneVM and GetModule can reach it.
    /// </summary>
    internal class DataEngineeringModule : ArcGIS.Desktop.Framework.Contracts.Module,
        ArcGIS.Desktop.Internal.Core.IDataEngineering,
        ArcGIS.Desktop.Internal.DesktopService._IDataEngineeringServiceCallback
    {
        //Store the current (active) OutlineStatisticsViewModel.
        private OutlineStatisticsViewModel? _activeOutStatPaneVM;

        //dictionaries to resources for Data Engineering that can be known when layer is removed.

        private ConcurrentDictionary<string, OutlineStatisticsViewModel> _dictOutlineStatisticsViewModel = new();
        /// <summary>
        /// Keyed by the raw layer URI, unlike the view model cache, whose keys add _lyr_sfx to the
        /// URI.
        /// </summary>
        private ConcurrentDictionary<string, CIMDataEngineeringView> _dictCIMOS = new();
        /// <summary>
        /// Time zone settings per layer URI; this cache is not cleared by OnProjectClosedEvent.
        /// </summary>
        private ConcurrentDictionary<string, DEUtils.TimeZoneSettings> _dictReference = new();


        /// <summary>
        /// Set by the constructor and reset in Uninitialize; static accessors reach the module
        /// through it.
        /// </summary>
        private static DataEngineeringModule _this = null!;

        /// <summary>
        /// Filled on the first call to GetChartServiceModule and reused on every later call.
        /// </summary>
        internal static IChartsModuleService _IChartServiceModule;

        internal DataEngineeringModule()
        {
            _this = this;
        }

        /// <summary>
        /// Runs the same raster checks and pane search as OpenOutlineStatisticsViewPane, but for a
        /// given member and an optional list of field names. Unlike that command, it attaches
        /// loaded statistics to any pane that lacks them and passes the field names on to the pane.
        /// </summary>
        async void Internal.Core.IDataEngineering.OpenDataEngineeringDialog(object mapMemberObj, List<string> fieldNames)
        {
            // Any argument that is not a MapMember is ignored.
            if (mapMemberObj is not MapMember layer)
                return;
            try
            {
                // The member is looked up again by its URI through the internal mapping module;
                // any exception from that lookup ends the call with nothing shown.
                layer = await MappingInternal.GetMapMemberAsync(layer.URI);
            }
            catch (Exception)
            {
                return;
            }

            if (layer as BasicRasterLayer != null)
            {
                int countBands = QueuedTask.Run(() =>
                {
                    Raster? raster = ((BasicRasterLayer)layer)?.GetRaster();
                    if (raster is null)
                        return -1;
                    return raster.GetBandCount();
                }).Result;
                if (countBands != 1)
                {
                    DialogManager.ShowMessageBox(
                        LocalResources.DEResources.SingleBandRasterWarning,
                        LocalResources.DEResources.DataEngineering,
                        MessageBoxButton.OK,
                        MessageBoxImage.None);
                    return;
                }
                if (!DEUtils.HasRAT((BasicRasterLayer)layer))
                {
                    await DEUtils.ShowCreateRATToolMessageBox(
                        LocalResources.DEResources.BuildRatPopup_NoRatOpeningDE,
                        layer.URI, false);
                    return;
                }
            }

            bool found = false;
            OutlineStatisticsViewModel outlineViewModel = null!;
            IList<uint> viewsHandles = new List<uint>();

            foreach (var pane in FrameworkApplication.Panes)
            {
                if (pane.ContentID == OutlineStatisticsViewModel.ViewPanelID)
                    viewsHandles.Add((uint)pane.InstanceID);
            }

            foreach (uint v in viewsHandles)
            {
                var item = FrameworkApplication.Panes.FindPane((int)v);
                outlineViewModel = item as OutlineStatisticsViewModel;

                if (outlineViewModel.OutStats is not null &&
                    outlineViewModel.OutStats.ParentLayer == layer.URI)
                {
                    found = true;
                    break;
                }
            }

            if (!found && layer != null)
            {
                // if not found getactive View...
                if (MapView.Active is not null)
                {
                    outlineViewModel = OutlineStatisticsViewModel.CreatePane(
                        MapView.Active, layer.URI, layer.Name);


                    if (outlineViewModel is not null)
                    {
                        // A new pane without statistics gets a fresh OutlineStatistics, which is
                        // assigned only after ObtainFields completes.
                        if(outlineViewModel.OutStats is null)
                        {
                            //assign the OutlineStatistic file
                            var outStat = new OutlineStatistics(layer);
                            await outStat.ObtainFields();
                            outlineViewModel.OutStats = outStat;
                        }
                        // A null or empty list leaves FieldsToAddAtStart as it was. For a new pane
                        // the names are only stored there before activation.
                        if(fieldNames != null  && fieldNames.Count() > 0)
                        {
                            outlineViewModel.FieldsToAddAtStart = fieldNames;
                        }
                        outlineViewModel.Activate();
                    }
                }
                else
                    return;
            }
            else
            {
                // if found activate the pane
                if (outlineViewModel.OutStats is null)
                {
                    //assign the OutlineStatistic file
                    var outStat = new OutlineStatistics(layer);
                    await outStat.ObtainFields();
                    outlineViewModel.OutStats = outStat;
                }
                if (fieldNames != null && fieldNames.Count() > 0)
                {
                    outlineViewModel.FieldsToAddAtStart = fieldNames;
                    // An existing pane also adds the stored fields at once, rather than keeping
                    // them for start-up only.
                    outlineViewModel.AddSelectedFieldsFromTable();
                }
                outlineViewModel.Activate();
            }

            // Runs after either branch, but not after the early returns above.
            if (Project.Current is not null)
                Project.Current.SetDirty(true);
        }


        /// <summary>
        /// ViewModel associated with the pane with the current input focus.
        /// When current input focus is in a Outline Statistics pane this value is the ViewModel for that Outline Statistics pane.
        /// </summary>
        internal static OutlineStatisticsViewModel? ActiveOutStatPaneVM
        {
            get
            {
                if (_this is not null)
                    return _this._activeOutStatPaneVM;
                else
                    return null;

            }
            set
            {
                // A view model with no statistics yet is ignored, and so is a repeat of the
                // current value; null is accepted and clears the active view model.
                if (value is not null && value.OutStats is null)
                    return;

                if (_this._activeOutStatPaneVM == value)
                    return;

                _this._activeOutStatPaneVM = value;
            }
        }


        #region Overrides
        /// <summary>
        /// Suffix added to layer URIs to form the view model cache keys; FindCachedOutStatVM and
        /// CacheOutStatVM must both apply it so their keys match.
        /// </summary>
        private const string _lyr_sfx = "ЬЪЬЪЖ";
        /// <summary>
        /// Reads Service first, so the module service is found and advised of this callback before
        /// any event subscription. It then subscribes to the project-closed, field-description and
        /// layer-removed events that Uninitialize unsubscribes.
        /// </summary>
        protected override bool Initialize()
        {
            var _ = Service;

            ArcGIS.Desktop.Core.Events.ProjectClosedEvent.Subscribe(OnProjectClosedEvent);
            LayerFieldDescriptionChangedEvents.Subscribe(OnLayerFieldDescriptionChanged);
            ArcGIS.Desktop.Internal.Mapping.StandaloneTableFieldDescriptionChangedEvents.Subscribe(OnTableFieldDescriptionChanged);
            ArcGIS.Desktop.Mapping.Events.LayersRemovedEvent.Subscribe(OnRemoveLayers);
            return base.Initialize();
        }

        /// <summary>
        /// Called by Framework when ArcGIS Pro is closed
        /// </summary>
        protected override void Uninitialize()
        {
            base.Uninitialize();

            ArcGIS.Desktop.Core.Events.ProjectClosedEvent.Unsubscribe(OnProjectClosedEvent);
            LayerFieldDescriptionChangedEvents.Unsubscribe(OnLayerFieldDescriptionChanged);
            ArcGIS.Desktop.Internal.Mapping.StandaloneTableFieldDescriptionChangedEvents.Unsubscribe(OnTableFieldDescriptionChanged);
            ArcGIS.Desktop.Mapping.Events.LayersRemovedEvent.Unsubscribe(OnRemoveLayers);
            _service = null;
            // With _this cleared, a later GetModule call goes back to
            // FrameworkApplication.FindModule.
            _this = null!;
        }
        #endregion
        /// <summary>
        /// Looks up the charts service once and returns the stored reference afterwards. If the
        /// lookup returns null, the next call tries again.
        /// </summary>
        internal static IChartsModuleService GetChartServiceModule()
        {
            if (_IChartServiceModule == null)
            {
                _IChartServiceModule = ServiceManager.Find<IChartsModuleService>();
            }
            return _IChartServiceModule;

        }
        private IDataEngineeringModuleService _service = null!;

        /// <summary>
        /// Note: This module does not override OnPropertyChange_IsModified and always returns __Not__ Modified,
        /// hence can always be closed without saving.
        /// </summary>

        #region Service related
        internal IDataEngineeringModuleService Service
        {
            // On first use, finds the module service and, when it implements
            // IDesktopServiceRegisterSync, advises this module as its callback. Later reads return
            // the stored reference without advising again, unless the lookup returned null, in
            // which case it is retried.
            get
            {
                if (_service is null)
                {
                    _service = ServiceManager.Find<IDataEngineeringModuleService>();

                    IDesktopServiceRegisterSync? syncService = _service as IDesktopServiceRegisterSync;
                    if (syncService != null)
                        syncService.Advise(this);
                }
                return _service;
            }
        }

        /// <summary>
        /// Returns the instance stored by the constructor. Otherwise it asks the framework for the
        /// module by its ID and throws when the result is not a DataEngineeringModule.
        /// </summary>
        internal static DataEngineeringModule GetModule()
        {
            if (_this != null)
                return _this;

            // note: FindModule() automatically Inits the module and returns it.
            DataEngineeringModule? module = FrameworkApplication.FindModule("esri_dataengineering") as DataEngineeringModule;
            if (module == null)
                throw new Exception("Unable to load Data Engineering module");

            return module;
        }

        public OutlineStatisticsViewModel? FindCachedOutStatVM(string layerURI)
        {
            // Looks up the URI plus suffix, the same key CacheOutStatVM stores under.
            if (_dictOutlineStatisticsViewModel.TryGetValue(layerURI + _lyr_sfx, out var vm))
                return vm;
            // A miss returns null.
            return null;
        }

        public void CacheOutStatVM(string layerURI, OutlineStatisticsViewModel outStatVM)
        {
            // TryAdd keeps the first view model stored for a URI and ignores later ones, whereas
            // the CIM and time zone caches overwrite their entries.
            _dictOutlineStatisticsViewModel.TryAdd(layerURI + _lyr_sfx, outStatVM);     
        }

        public CIMDataEngineeringView? FindCachedCIMOutStats(string layerURI)
        {
            // Returns null when the URI has no cached view.
            _ = _dictCIMOS.TryGetValue(layerURI, out var cimview);
            return cimview;
        }

        public void CacheCIMOutStat(string layerURI, CIMDataEngineeringView cimOS)
        {
            _dictCIMOS[layerURI] = cimOS;
        }

        public void RemoveCachedCIMOutStat(string layerURI)
        {
            _dictCIMOS.TryRemove(layerURI, out var cimview);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Clears only the view model and CIM caches; entries in _dictReference survive a project
        /// close.
        /// </summary>
        private void OnProjectClosedEvent(ArcGIS.Desktop.Core.Events.ProjectEventArgs obj)
        {
            _dictCIMOS.Clear();
            _dictOutlineStatisticsViewModel.Clear();
        }


        private void OnRemoveLayers(ArcGIS.Desktop.Mapping.Events.LayerEventsArgs obj)
        {
        }
        /// <summary>
        /// Both field-description handlers pass the affected table or layer to
        /// OnFieldDescriptorChanged.
        /// </summary>
        private void OnTableFieldDescriptionChanged(StandaloneTableFieldDescriptionChangedEventsArgs obj)
        {
            OnFieldDescriptorChanged(obj.Table);
        }

        private void OnLayerFieldDescriptionChanged(LayerFieldDescriptionChangedEventsArgs obj)
        {
            OnFieldDescriptorChanged(obj.ParentLayer);
        }

        private void OnFieldDescriptorChanged(MapMember mapMember)
        {
        }

        public DEUtils.TimeZoneSettings? FindCachedDateTimeReference(string layerURI)
        {
            // A miss returns a new default TimeZoneSettings rather than null, and that default is
            // not added to the cache.
            if (!_dictReference.TryGetValue(layerURI, out var refDate))
                return new DEUtils.TimeZoneSettings();
            else
                return refDate;
        }

        public void CacheDateTimeReference(string layerURI, DEUtils.TimeZoneSettings refDate)
        {
            _dictReference[layerURI] = refDate;

        }

        public void RemoveCachedDateTimeReference(string layerURI)
        {
            _dictReference.TryRemove(layerURI, out var vm);
        }
        #endregion

        #region Misc
        /// <summary>
        /// Each access asks the framework for the mapping module again, and the result is null when
        /// the module does not implement IInternalMappingModule.
        /// </summary>
        internal static IInternalMappingModule? MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

        internal static Module? Mapping => FrameworkApplication.FindModule("esri_mapping");
        internal static ArcGIS.Desktop.Internal.DataSourcesRaster.IInternalDataSourcesRasterModule? DataSourceRasterInternal => FrameworkApplication.FindModule("esri_datasourcesraster") as ArcGIS.Desktop.Internal.DataSourcesRaster.IInternalDataSourcesRasterModule;

        #endregion


        async void UpdateCIMChartCache(string layerURI, string chartName)
        {
            var theLayer = await MappingInternal.GetMapMemberAsync(layerURI);
        }

        void _IDataEngineeringServiceCallback.OnStatsPropertiesChanged(int repositoryID, string layerURI, string[] hints)
        {
         
        }

        void _IDataEngineeringServiceCallback.OnStatCreated(int repositoryID, string layerURI)
        {
      
        }

        private static Commands? _DAML_commands;
        /// <summary>
        /// Creates the shared Commands instance on first access.
        /// </summary>
        internal static Commands Commands
        {
            get
            {
                if (_DAML_commands == null)
                {
                    _DAML_commands = new Commands();
                }
                return _DAML_commands;
            }
        }

        /// <summary>
        /// Records the incoming pane before passing the activation on to the base module.
        /// </summary>
        protected override void OnPaneActivated(Framework.Contracts.Pane incomingPane)
        {
            SetActiveChartPaneVM(incomingPane);
            base.OnPaneActivated(incomingPane);
        }

        /// <summary>
        /// Any pane that is not an Outline Statistics pane leaves ActiveOutStatPaneVM unchanged.
        /// </summary>
        private void SetActiveChartPaneVM(Pane pane)
        {
            // This method checks if the pane that has received the input focus is an Outline Statistics pane.
            // The trick is to check if the input pane is also the Active Pane.
            // The Active Pane actually indicates the last activated pane, which is what we are aiming for.
            if (pane != FrameworkApplication.Panes.ActivePane)
                return;
            
            // If the Active Pane is an Outline Statistics pane, then the ViewModel of that pane is set to the
            //  ActiveOutStatPaneVM so that the module knows the active viewmodel.
            if (pane is OutlineStatisticsViewModel vm) ActiveOutStatPaneVM = vm;
            
           
        }
    }
}
