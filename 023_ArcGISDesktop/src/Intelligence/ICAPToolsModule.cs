/*
 * Serves as the add-in module that holds shared state for link charts and intelligence tools while
 * a project is open. Initialize subscribes to project, map view, layer, table, link chart and
 * selection events, and Uninitialize gives those subscriptions back. The handlers update UI
 * condition states, track a busy flag per link chart URI and remember the last active link chart
 * pane. Project settings are read from the project's module settings when it opens, written back
 * as one JSON dictionary when it saves, and cleared with the caches when it closes. WPF colours
 * and brushes converted from CIM colours are cached in buckets keyed by a colour hash.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Intelligence.Converters;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Common.Models;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Properties;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.ViewModels;
using ArcGIS.Desktop.Intelligence.yFiles;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.yFiles.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ImageSourceUtilities = ArcGIS.Desktop.Intelligence.Models.ImageSourceUtilities;

namespace ArcGIS.Desktop.Intelligence
{
    internal partial class ICAPToolsModule : Module
    {
        /// <summary>
        /// Unlike InstanceInternal, this goes through FindModule on first use and keeps the result
        /// in _this, so every later call returns that same object.
        /// </summary>
        public static ICAPToolsModule Instance =>
            _this ?? (_this = (ICAPToolsModule) FrameworkApplication.FindModule("ICAPTools_Module"));

        /// <summary>
        /// Looked up on every access with no caching; the as-cast yields null when the module is
        /// absent or does not implement the interface.
        /// </summary>
        internal static IInternalCoreModule InternalCoreModule =>
            FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

        /// <summary>
        /// Looked up on every access like InternalCoreModule, and null under the same conditions.
        /// </summary>
        internal static IInternalMappingModule InternalMappingModule =>
            FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

        #region Module overrides

        /// <summary>
        /// The order matters: the logger and the link chart dictionary must exist before any
        /// handler or settings load can run. Subscriptions come next, then settings are loaded for
        /// a project that is already open.
        /// </summary>
        protected override bool Initialize()
        {
            // A failed base initialization stops here, so no events are subscribed and nothing
            // needs undoing.
            if (!base.Initialize()) return false;

            // Created first so that exceptions in the settings load and in the symbol task below
            // can be logged.
            EventLogger = new ProDiagnosticsEventLogger();

            // Created before the subscriptions so that OnProjectClosed and OnProjectSavingEvent,
            // which use it, never find it null.
            _linkCharts = new ConcurrentDictionary<string, yFiles.Models.LinkChart>();

            // Each token is kept in a field so that Uninitialize can unsubscribe exactly these
            // handlers.
            _onProjectOpenedEventToken = ProjectOpenedEvent.Subscribe(OnProjectOpenedEvent);
            _onProjectClosedEventToken = ProjectClosedEvent.Subscribe(OnProjectClosed);
            _onProjectSavingEventToken = ProjectSavingEvent.Subscribe(OnProjectSavingEvent);
            _onActiveMapViewChangedEventToken = ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChangedEvent);
            _onLayersAddedEventToken = LayersAddedEvent.Subscribe(OnLayersAddedEvent);
            _onLayersRemovedEventToken = LayersRemovedEvent.Subscribe(OnLayersRemovedEvent);
            _onStandaloneTablesAddedEventToken =
                StandaloneTablesAddedEvent.Subscribe(OnStandaloneTablesAddedEvent);
            _onStandaloneTablesRemovedEventToken =
                StandaloneTablesRemovedEvent.Subscribe(OnStandaloneTablesRemovedEvent);
            _onLinkChartActivatedEventToken = LinkChartActivatedEvent.Subscribe(OnLinkChartActivatedEvent);
            _onLinkChartLoadStartedEventToken =
                LinkChartLoadStartedEvent.Subscribe(OnLinkChartLoadStartedEvent);
            _onLinkChartLoadCompletedEventToken =
                LinkChartLoadCompletedEvent.Subscribe(OnLinkChartLoadCompletedEvent);
            _onLinkChartLayoutStartedEventToken =
                LinkChartLayoutStartedEvent.Subscribe(OnLinkChartLayoutStartedEvent);
            _onLinkChartLayoutCompletedEventToken =
                LinkChartLayoutCompletedEvent.Subscribe(OnLinkChartLayoutCompletedEvent);
            _onSelectionSettingsChangedEventsToken =
                SelectionSettingsChangedEvents.Subscribe(OnSelectionSettingsChangedEvents);
            JsonConvert.DeserializeObject(@"[
                                              'Small',
                                              'Medium',
                                              'Large'
                                            ]");

            // When the module loads after a project is already open, ProjectOpenedEvent has
            // already fired, so the handler is called directly to load that project's settings.
            if (Project.Current != null)
            {
                OnProjectOpenedEvent(new ProjectEventArgs(Project.Current));
            }

            AlertingSettings?.Load();

            // Not awaited, so Initialize returns at once; until the task ends,
            // DefaultSymbolReferenceXml stays empty and DefaultSymbolImageSources stays
            // NullImageSource.
            ProHelper.NonAwaitCall(SetDefaultSymbolsAsync); //fire and forget

            return true;
        }

        /// <summary>
        /// Refreshes the cached colour so that DefaultColor reports the new selection colour
        /// instead of the value it read first.
        /// </summary>
        private void OnSelectionSettingsChangedEvents(SelectionSettingsEventArgs obj)
        {
            _defaultColor = SelectionEnvironment.DefaultColor;
        }

        /// <summary>
        /// Each token is checked for null before unsubscribing and set to null afterwards, so
        /// calling this a second time does nothing.
        /// </summary>
        protected override void Uninitialize()
        {
            if (_onProjectOpenedEventToken != null) ProjectOpenedEvent.Unsubscribe(_onProjectOpenedEventToken);
            if (_onProjectClosedEventToken != null) ProjectClosedEvent.Unsubscribe(_onProjectClosedEventToken);
            if (_onProjectSavingEventToken != null) ProjectSavingEvent.Unsubscribe(_onProjectSavingEventToken);
            if (_onActiveMapViewChangedEventToken != null)
                ActiveMapViewChangedEvent.Unsubscribe(_onActiveMapViewChangedEventToken);
            if (_onLayersAddedEventToken != null) LayersAddedEvent.Unsubscribe(_onLayersAddedEventToken);
            if (_onLayersRemovedEventToken != null) LayersRemovedEvent.Unsubscribe(_onLayersRemovedEventToken);
            if (_onStandaloneTablesAddedEventToken != null)
                StandaloneTablesAddedEvent.Unsubscribe(_onStandaloneTablesAddedEventToken);
            if (_onStandaloneTablesRemovedEventToken != null)
            {
                StandaloneTablesRemovedEvent.Unsubscribe(_onStandaloneTablesRemovedEventToken);
            }

            if (_onLinkChartActivatedEventToken != null)
                LinkChartActivatedEvent.Unsubscribe(_onLinkChartActivatedEventToken);
            if (_onLinkChartLoadStartedEventToken != null)
                LinkChartLoadStartedEvent.Unsubscribe(_onLinkChartLoadStartedEventToken);
            if (_onLinkChartLoadCompletedEventToken != null)
                LinkChartLoadCompletedEvent.Unsubscribe(_onLinkChartLoadCompletedEventToken);
            if (_onLinkChartLayoutStartedEventToken != null)
                LinkChartLayoutStartedEvent.Unsubscribe(_onLinkChartLayoutStartedEventToken);
            if (_onLinkChartLayoutCompletedEventToken != null)
                LinkChartLayoutCompletedEvent.Unsubscribe(_onLinkChartLayoutCompletedEventToken);
            if (_onSelectionSettingsChangedEventsToken != null)
            {
                SelectionSettingsChangedEvents.Unsubscribe(_onSelectionSettingsChangedEventsToken);
            }

            _onProjectOpenedEventToken = null;
            _onProjectClosedEventToken = null;
            _onProjectSavingEventToken = null;
            _onActiveMapViewChangedEventToken = null;
            _onLayersAddedEventToken = null;
            _onLayersRemovedEventToken = null;
            _onStandaloneTablesAddedEventToken = null;
            _onStandaloneTablesRemovedEventToken = null;
            _onLinkChartActivatedEventToken = null;
            _onLinkChartLoadStartedEventToken = null;
            _onLinkChartLoadCompletedEventToken = null;
            _onLinkChartLayoutStartedEventToken = null;
            _onLinkChartLayoutCompletedEventToken = null;
            _onSelectionSettingsChangedEventsToken = null;
        }

        /// <summary>
        /// This handler and the layer and table handlers below ignore their arguments and recompute
        /// both condition states from the active map view's map, which is null when no map view is
        /// active.
        /// </summary>
        private void OnActiveMapViewChangedEvent(ActiveMapViewChangedEventArgs obj) =>
            UpdateMapHasAtLeastOneFeatureLayerOrOneStandaloneTableState(MapView.Active?.Map);

        private void OnLayersAddedEvent(LayerEventsArgs obj) =>
            UpdateMapHasAtLeastOneFeatureLayerOrOneStandaloneTableState(MapView.Active?.Map);

        private void OnLayersRemovedEvent(LayerEventsArgs obj) =>
            UpdateMapHasAtLeastOneFeatureLayerOrOneStandaloneTableState(MapView.Active?.Map);

        private void OnStandaloneTablesAddedEvent(StandaloneTableEventArgs args) =>
            UpdateMapHasAtLeastOneFeatureLayerOrOneStandaloneTableState(MapView.Active?.Map);

        private void OnStandaloneTablesRemovedEvent(StandaloneTableEventArgs args) =>
            UpdateMapHasAtLeastOneFeatureLayerOrOneStandaloneTableState(MapView.Active?.Map);

        /// <summary>
        /// Both condition states are recomputed on every activation change.
        /// LastActiveLinkChartMapPane is set only when a pane becomes active, so deactivation
        /// leaves the previous pane in place.
        /// </summary>
        private void OnLinkChartActivatedEvent(LinkChartActivatedEventArgs obj)
        {
            UpdateMapHasAtLeastOneFeatureLayerOrOneStandaloneTableState(MapView.Active?.Map);
            UpdateLinkChartHasAtLeastOneEntityTypeState(obj?.LinkChartViewModel?.LinkChartMapping);
            if (obj?.IsActive == true)
                LastActiveLinkChartMapPane = obj.LinkChartViewModel;
        }

        /// <summary>
        /// Load and layout events write to one flag per URI, so the last event wins. For example,
        /// load started, layout started, then layout completed leaves the flag false even though no
        /// load-completed event has come.
        /// </summary>
        private void OnLinkChartLoadStartedEvent(LinkChartLoadEventArgs args)
        {
            SetIsLinkChartBusyDictionary(args.LinkChartUri, true);
        }

        private void OnLinkChartLoadCompletedEvent(LinkChartLoadEventArgs args)
        {
            SetIsLinkChartBusyDictionary(args.LinkChartUri, false);
        }

        private void OnLinkChartLayoutStartedEvent(LinkChartLayoutEventArgs args)
        {
            SetIsLinkChartBusyDictionary(args.LinkChartUri, true);
        }

        private void OnLinkChartLayoutCompletedEvent(LinkChartLayoutEventArgs args)
        {
            SetIsLinkChartBusyDictionary(args.LinkChartUri, false);
        }

        /// <summary>
        /// A blank URI is ignored. AddOrUpdate stores isBusy whether or not the URI is already
        /// present, so the previous value never matters.
        /// </summary>
        internal void SetIsLinkChartBusyDictionary(string linkChartUri, bool isBusy)
        {
            if (String.IsNullOrWhiteSpace(linkChartUri)) return;
            
            _isLinkChartBusyDictionary.AddOrUpdate(linkChartUri, isBusy, (uri, existingIsBusyValue) =>
            {
                return isBusy;
            });
        }

        /// <summary>
        /// A null URI is turned into the empty string because ConcurrentDictionary does not accept
        /// null keys. Since blank URIs are never stored, such a lookup and any unknown URI return
        /// false, the default bool.
        /// </summary>
        internal bool GetIsLinkChartBusy(string linkChartUri)
        {
            _isLinkChartBusyDictionary.TryGetValue(linkChartUri ?? string.Empty, out var isLinkChartBusy);
            return isLinkChartBusy;
        }
        
        /// <summary>
        /// Because this is async void, the event raiser does not wait for the settings to load.
        /// </summary>
        private async void OnProjectOpenedEvent(ProjectEventArgs obj)
        {
            await InitializeProjectSettingsFromModuleSettings();
        }

        /// <summary>
        /// Reads this module's settings dictionary from the current project and keeps two entries:
        /// the raw project settings JSON, and the link chart dictionary, which it deserializes. It
        /// does nothing when there is no IInternalProject or no settings.
        /// </summary>
        internal async Task InitializeProjectSettingsFromModuleSettings()
        {
            // Returns at once while _projectSettingsHydrated is set; OnProjectClosed clears the
            // flag for the next project.
            if (_projectSettingsHydrated) return;

            var project = Project.Current;
            var internalProject = project as IInternalProject;
            if (internalProject != null)
            {
                // Settings stored under the module's own id are used only when nothing is stored
                // under esri_intel_module. OnProjectSavingEvent writes only to esri_intel_module,
                // so after one save the older entry is no longer read.
                var oldModuleSettingsJson = await internalProject.GetModuleSettingsAsync("ICAPTools_Module");
                var settingsJson = await internalProject.GetModuleSettingsAsync("esri_intel_module");
                if (!string.IsNullOrWhiteSpace(oldModuleSettingsJson) && string.IsNullOrWhiteSpace(settingsJson))
                {
                    settingsJson = oldModuleSettingsJson;
                }

                Dictionary<string, string> dict = null;
                // An exception from parsing is logged and leaves dict null, so the method returns
                // below.
                try
                {
                    dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(settingsJson);
                }
                catch (Exception e)
                {
                    EventLogger?.EventLogException(e, nameof(InitializeProjectSettingsFromModuleSettings));
                }

                // A missing or empty dictionary leaves _icapProjectSettings and _linkCharts
                // unchanged.
                if (dict == null || !dict.Any()) return;

                // Kept as an unparsed JSON string and written back unchanged by
                // OnProjectSavingEvent.
                if (dict.TryGetValue("ICAPProjectSettings", out string icapPrjSettingsJson))
                    _icapProjectSettings = icapPrjSettingsJson;

                if (dict.TryGetValue("IntelLinkCharts", out string linkChartJson))
                {
                    if (!string.IsNullOrWhiteSpace(linkChartJson))
                    {
                        try
                        {
                            // Replaces the whole dictionary instead of merging it into the current
                            // one.
                            _linkCharts =
                                JsonConvert
                                    .DeserializeObject<ConcurrentDictionary<string, yFiles.Models.LinkChart>>(
                                        linkChartJson);
                            // Listeners are told about the change only when an event aggregator
                            // exists. A deserialization failure is logged and publishes nothing.
                            if (FrameworkApplication.EventAggregator != null)
                            {
                                ProjectSettingsEvent.Publish(
                                    new ProjectSettingsEventArgs(ProjectSettingsEventType.Change));
                            }
                        }
                        catch (Exception e)
                        {
                            EventLogger?.EventLogException(e, nameof(InitializeProjectSettingsFromModuleSettings));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the empty string when serialization throws, which makes OnProjectSavingEvent
        /// leave out the IntelLinkCharts entry.
        /// </summary>
        private string GetLinkChartJson()
        {
            var linkChartsJson = string.Empty;
            try
            {
                linkChartsJson = JsonConvert.SerializeObject(_linkCharts);
            }
            catch (Exception e)
            {
                EventLogger?.EventLogException(e, nameof(GetLinkChartJson));
            }

            return linkChartsJson;
        }

        /// <summary>
        /// Only non-blank entries go into the dictionary. Even with no entries, SerializeObject of
        /// an empty dictionary gives "{}", which is not blank, so that is what gets stored. An
        /// empty _linkCharts likewise serializes to "{}", which is stored as IntelLinkCharts.
        /// </summary>
        private Task OnProjectSavingEvent(ProjectEventArgs obj)
        {
            var project = Project.Current as IInternalProject;
            if (project == null) return Task.CompletedTask;

            var dict = new Dictionary<string, string>();
            var icapProjSettingsJson = _icapProjectSettings;
            var linkChartsJson = GetLinkChartJson();
            if (!string.IsNullOrWhiteSpace(icapProjSettingsJson))
            {
                dict.Add("ICAPProjectSettings", icapProjSettingsJson);
            }

            if (!string.IsNullOrWhiteSpace(linkChartsJson))
            {
                dict.Add("IntelLinkCharts", linkChartsJson);
            }

            var projSettingsJson = string.Empty;
            try
            {
                projSettingsJson = JsonConvert.SerializeObject(dict);
            }
            catch (Exception)
            {
                //don't log, otherwise when user cancels the save process, we'll get this message in the Test Label file, which is what we are evaluating.
            }

            // Reached only when serializing dict threw, since a successful serialization yields at
            // least "{}"; in that case the module's saved settings are removed rather than left
            // stale.
            if (string.IsNullOrWhiteSpace(projSettingsJson))
            {
                return project.RemoveModuleSettingsAsync("esri_intel_module");
            }

            return project.PutModuleSettingsAsync("esri_intel_module", projSettingsJson);
        }

        /// <summary>
        /// Clears the per-project caches and resets the hydration flag so that the next opened
        /// project loads its own settings. DefaultColor, the default symbols and
        /// LastActiveLinkChartMapPane are not reset here.
        /// </summary>
        private void OnProjectClosed(ProjectEventArgs obj)
        {
            LinkChart2LayerUri2BackingFieldNames.Clear();
            _linkCharts.Clear();
            _isLinkChartBusyDictionary.Clear();
            _cimColorHashToUIColor.Clear();
            _cimColorHashToBrush.Clear();
            _icapProjectSettings = string.Empty;
            _projectSettingsHydrated = false;
        }

        protected override bool CanUnload()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Guards InitializeProjectSettingsFromModuleSettings against loading twice; only
        /// OnProjectClosed resets it in this code.
        /// </summary>
        private bool _projectSettingsHydrated = false;
        /// <summary>
        /// Raw JSON for the ICAPProjectSettings entry, passed through between load and save without
        /// parsing.
        /// </summary>
        private string _icapProjectSettings;

        /// <summary>
        /// Replaced as a whole on settings load and serialized as a whole on save.
        /// </summary>
        private ConcurrentDictionary<string, yFiles.Models.LinkChart> _linkCharts;
        private SubscriptionToken _onProjectOpenedEventToken = null;
        private SubscriptionToken _onProjectClosedEventToken = null;
        private SubscriptionToken _onProjectSavingEventToken = null;
        private SubscriptionToken _onActiveMapViewChangedEventToken = null;
        private SubscriptionToken _onLayersAddedEventToken = null;
        private SubscriptionToken _onLayersRemovedEventToken = null;
        private SubscriptionToken _onStandaloneTablesAddedEventToken = null;
        private SubscriptionToken _onStandaloneTablesRemovedEventToken = null;
        private SubscriptionToken _onLinkChartActivatedEventToken = null;
        private SubscriptionToken _onLinkChartLoadStartedEventToken = null;
        private SubscriptionToken _onLinkChartLoadCompletedEventToken = null;
        private SubscriptionToken _onLinkChartLayoutStartedEventToken = null;
        private SubscriptionToken _onLinkChartLayoutCompletedEventToken = null;
        private SubscriptionToken _onSelectionSettingsChangedEventsToken = null;
        
        /// <summary>
        /// Filled lazily by DefaultColor and overwritten when the selection settings change.
        /// </summary>
        private CIMColor _defaultColor;

        /// <summary>
        /// The outer key is CIMColor.GetMyHashCode(). Each inner bucket holds every colour that
        /// shares that hash, and lookups scan the bucket with CIMColor.AreEqual.
        /// </summary>
        private ConcurrentDictionary<int, ConcurrentDictionary<CIMColor, System.Windows.Media.Color>> _cimColorHashToUIColor =
            new ConcurrentDictionary<int, ConcurrentDictionary<CIMColor, System.Windows.Media.Color>>();

        /// <summary>
        /// Same bucket layout as _cimColorHashToUIColor, but it holds brushes.
        /// </summary>
        private ConcurrentDictionary<int, ConcurrentDictionary<CIMColor, System.Windows.Media.SolidColorBrush>>
            _cimColorHashToBrush =
                new ConcurrentDictionary<int, ConcurrentDictionary<CIMColor, System.Windows.Media.SolidColorBrush>>();

        /// <summary>
        /// One busy flag per link chart URI, set by the load and layout handlers and cleared when
        /// the project closes.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> _isLinkChartBusyDictionary =
            new ConcurrentDictionary<string, bool>();

        #region Global singletons/properties

        /// <summary>
        /// Each selected link chart is opened without awaiting, so the openings run side by side
        /// and their failures are not seen here.
        /// </summary>
        internal void OpenSelectedLinkChartButton()
        {
            #region Open

            var internalLinkCharts = LinkChartTOCHelper.GetSelectedLinkCharts();
            if (internalLinkCharts == null) return;
            for (var i = 0; i < internalLinkCharts.Count; i++)
            {
                var internalLinkChart = internalLinkCharts[i];
                OpenLinkChart(internalLinkChart).NonAwaitCall();
            }

            #endregion
        }

        /// <summary>
        /// Reuses a pane by link chart URI: an open link chart pane with the same URI is activated
        /// and returned. Otherwise a new one is created through LinkChartService from the active
        /// map view.
        /// </summary>
        internal async Task<LinkChartMapPaneViewModel> OpenLinkChart(Internal.Mapping.LinkChart internalLinkChart)
        {
            var existingPane = FrameworkApplication.Panes
                ?.Find("esri_intel_linkchart_MapPane")
                ?.FirstOrDefault(p =>
                    p is LinkChartMapPaneViewModel lCMVM &&
                    lCMVM.LinkChartUri.Equals(((MapMember) internalLinkChart).URI));

            if (existingPane is LinkChartMapPaneViewModel pane)
            {
                ((Pane) pane).Activate();
                return pane;
            }

            // Creating a pane needs an active map view; without one the method returns null and
            // opens nothing.
            var mapView = MapView.Active;

            if (mapView != null)
            {
                var lce = await LinkChartService.Create(mapView, internalLinkChart);
                return lce;
            }

            return null;
        }

        /// <summary>
        /// Searches the active map view's map, so the result is null when no map view is active.
        /// </summary>
        internal static Internal.Mapping.LinkChart FindLinkChartInternal(string linkChartUri) =>
            FindLinkChartInternal(MapView.Active?.Map, linkChartUri);

        /// <summary>
        /// Returns null for a null map or a blank URI before the cast to IInternalMap.
        /// </summary>
        internal static Internal.Mapping.LinkChart FindLinkChartInternal(Map map,
            string linkChartUri)
        {
            if (map is null) return null;
            if (String.IsNullOrWhiteSpace(linkChartUri)) return null;
            return ((IInternalMap) map)?.FindLinkChart(linkChartUri);
        }

        /// <summary>
        /// Counts up from 1 until the active map has no link chart with the formatted name. For
        /// example, if names for 1 and 2 already exist, the name for 3 is returned. With no active
        /// map, the name for 1 is returned without checking.
        /// </summary>
        internal string GetLinkChartUniqueName(string baseName)
        {
            var i = 1;
            var dupName = String.Format(LinkChartRes.LinkChartNameFormat, baseName, i);
            var map = (IInternalMap) MapView.Active?.Map;
            if (map != null)
            {
                while (map.FindLinkCharts(dupName).Count > 0)
                {
                    dupName = String.Format(LinkChartRes.LinkChartNameFormat, baseName, ++i);
                }
            }

            return dupName;
        }

        /// <summary>
        /// Null until Initialize sets it, which is why callers use the null-conditional operator.
        /// </summary>
        internal Interfaces.IEventLogger EventLogger { get; set; }

        /// <summary>
        /// The module when it is loaded already, without loading it; null before that.
        /// </summary>
        internal static ICAPToolsModule InstanceInternal => _this;

        /// <summary>
        /// The link chart pane that was active last, which the link chart commands act on while
        /// another pane is active.
        /// </summary>
        internal LinkChartMapPaneViewModel LastActiveLinkChartMapPane { get; set; }

        /// <summary>
        /// Set through SetProperty so that a private assignment raises a change notification.
        /// </summary>
        internal string DefaultSymbolReferenceXml
        {
            get => _defaultSymbolReferenceXml;
            private set => SetProperty(ref _defaultSymbolReferenceXml, value);
        }

        internal ImageSourceCacheItem DefaultSymbolImageSources
        {
            get => _defaultSymbolImageSources;
            private set => SetProperty(ref _defaultSymbolImageSources, value);
        }

        /// <summary>
        /// Created with the module and loaded in Initialize; ToggleFieldAlias saves it.
        /// </summary>
        public Models.AlertingSettings AlertingSettings { get; } = new Models.AlertingSettings();

        /// <summary>
        /// Nested dictionaries keyed by strings, emptied when the project closes.
        /// </summary>
        internal ConcurrentDictionary<string, ConcurrentDictionary<string, List<string>>>
            LinkChart2LayerUri2BackingFieldNames
        {
            get;
            set;
        } = new ConcurrentDictionary<string, ConcurrentDictionary<string, List<string>>>();

        /// <summary>
        /// Reads SelectionEnvironment.DefaultColor on first use; after that the selection settings
        /// handler keeps it current.
        /// </summary>
        public CIMColor DefaultColor
        {
            get { return _defaultColor ?? (_defaultColor = SelectionEnvironment.DefaultColor); }
        }

        /// <summary>
        /// Can the show field alias value be toggled
        /// </summary>
        public static bool CanToggleFieldAlias()
        {
            return true;
        }

        /// <summary>
        /// Toggle the show field alias value
        /// </summary>
        public void ToggleFieldAlias()
        {
            if (!CanToggleFieldAlias())
                return;
            // Saved right away so that the flipped value is kept beyond this session.
            AlertingSettings.ShowFieldAlias = !AlertingSettings.ShowFieldAlias;
            AlertingSettings.Save();

            // Listeners hear about the change only outside test mode.
            if (!FrameworkApplication.TestMode)
            {
                ShowFieldAliasChangedEvent.Publish(
                    new ShowFieldAliasChangedEventArgs(AlertingSettings.ShowFieldAlias));
            }
        }

        #endregion

        #region PlugIn Utilities

        /// <summary>
        /// Builds the default point symbol's reference XML on the QueuedTask thread, which
        /// SymbolFactory needs, and then gets image sources for it.
        /// </summary>
        private async Task SetDefaultSymbolsAsync()
        {
            try
            {
                string defaultPointSymbolJson = await QueuedTask.Run(() =>
                    SymbolFactory.Instance.DefaultPointSymbol.MakeSymbolReference().ToXml());

                // Both backing fields are assigned directly, so SetProperty and its change
                // notification are not used here. The await below reads the XML back through the
                // property that has just been given its value.
                _defaultSymbolReferenceXml = defaultPointSymbolJson;
                _defaultSymbolImageSources = (await ImageSourceUtilities
                        .GetSymbolImageSourceFromSymbolReferenceXmlForIntelAsync(DefaultSymbolReferenceXml))
                    .GetValueOrDefault();
            }
            catch (Exception e)
            {
                // On any exception the error is logged, and each field not yet assigned keeps its
                // initial value.
                EventLogger?.EventLogException(e, nameof(SetDefaultSymbolsAsync));
            }
        }

        /// <summary>
        /// The two states are set independently, and a null map deactivates both.
        /// </summary>
        private static void UpdateMapHasAtLeastOneFeatureLayerOrOneStandaloneTableState(Map map)
        {
            var hasAtLeastOneFeatureLayer = map?.HasFeatureLayerWithOids() ?? false;
            var hasAtLeastOneStandaloneTable = map?.HasStandaloneTableWithOids() ?? false;

            if (hasAtLeastOneFeatureLayer)
                FrameworkApplication.State.Activate("esri_intel_mapping_hasAtLeastOneFeatureLayerState");
            else
                FrameworkApplication.State.Deactivate("esri_intel_mapping_hasAtLeastOneFeatureLayerState");

            if (hasAtLeastOneStandaloneTable)
                FrameworkApplication.State.Activate("esri_intel_mapping_hasAtLeastOneStandaloneTableState");
            else
                FrameworkApplication.State.Deactivate("esri_intel_mapping_hasAtLeastOneStandaloneTableState");
        }

        /// <summary>
        /// A null link chart, null Entities or an empty entity list all deactivate the state.
        /// </summary>
        internal static void UpdateLinkChartHasAtLeastOneEntityTypeState(Internal.Mapping.LinkChart linkChart)
        {
            var hasAtLeastOneLinkChartEntity = linkChart?.Entities?.Any() ?? false;

            if (hasAtLeastOneLinkChartEntity)
                FrameworkApplication.State.Activate("esri_intel_linkchart_hasAtLeastOneEntityTypeState");
            else
                FrameworkApplication.State.Deactivate("esri_intel_linkchart_hasAtLeastOneEntityTypeState");
        }

        /// <summary>
        /// Empty until SetDefaultSymbolsAsync finishes.
        /// </summary>
        private string _defaultSymbolReferenceXml = string.Empty;

        /// <summary>
        /// Placeholder image until SetDefaultSymbolsAsync sets the real one.
        /// </summary>
        private ImageSourceCacheItem _defaultSymbolImageSources =
            ImageSourceUtilities.NullImageSource;

        /// <summary>
        /// Set only through Instance; InstanceInternal returns it as it is.
        /// </summary>
        private static ICAPToolsModule _this;

        #endregion

        /// <summary>
        /// Returns the cached WPF colour for a CIM colour, converting and caching it on first
        /// request.
        /// </summary>
        internal System.Windows.Media.Color GetOrAddColor(CIMColor cimColor)
        {
            var hash = cimColor.GetMyHashCode();
            var result = _cimColorHashToUIColor.GetOrAdd(hash, key => AddCIMColor(hash, cimColor)).FirstOrDefault(
                p => CIMColor.AreEqual(p.Key, cimColor));
            // Example: if colours A and B share hash h and A was cached first, GetOrAdd returns
            // the bucket holding only A. Searching it for B yields a default pair with a null Key,
            // so AddCIMColor adds B to that bucket and the lookup is repeated.
            if (result.Key == null || !CIMColor.AreEqual(result.Key, cimColor))
            {
                // The returned bucket can hold several colours when hashes collide, so the entry
                // equal to the requested colour is taken from it.
                return AddCIMColor(hash, cimColor).FirstOrDefault(p => CIMColor.AreEqual(p.Key, cimColor)).Value;
            }

            return result.Value;
        }

        /// <summary>
        /// Returns the cached brush for a CIM colour; it resolves buckets the same way as
        /// GetOrAddColor.
        /// </summary>
        internal SolidColorBrush GetOrAddBrush(CIMColor cimColor)
        {
            // Called only for its side effect: it ensures the colour cache also holds this colour.
            // Its return value is discarded.
            GetOrAddColor(cimColor);
            var hash = cimColor.GetMyHashCode();
            var result = _cimColorHashToBrush.GetOrAdd(hash, (key => AddBrushCimColor(hash, cimColor))).FirstOrDefault(
                p => CIMColor.AreEqual(p.Key, cimColor));
            if (result.Key == null || !CIMColor.AreEqual(result.Key, cimColor))
            {
                return AddBrushCimColor(hash, cimColor).FirstOrDefault(p => CIMColor.AreEqual(p.Key, cimColor)).Value;
            }

            return result.Value;
        }

        /// <summary>
        /// Converts the colour with the invariant culture. It adds the colour to the existing
        /// bucket for the hash, or stores a new one-entry bucket, and returns that bucket. It runs
        /// both as the GetOrAdd factory and directly after a hash collision.
        /// </summary>
        private ConcurrentDictionary<CIMColor, System.Windows.Media.Color> AddCIMColor(int hash, CIMColor cimColor)
        {
            var mediaColor = (System.Windows.Media.Color) CIMColorToMediaColorConverter.ConvertBack(cimColor,
                typeof(System.Windows.Media.Color), System.Globalization.CultureInfo.InvariantCulture);
            ConcurrentDictionary<CIMColor, System.Windows.Media.Color>
                dict = null;

            if (_cimColorHashToUIColor.ContainsKey(hash))
            {
                dict = _cimColorHashToUIColor[hash];
                // The update function returns the existing value, so a colour already in the
                // bucket keeps its first converted value.
                dict?.AddOrUpdate(cimColor, mediaColor, (k, v) => v);
            }
            else
            {
                dict =
                    new ConcurrentDictionary<CIMColor, System.Windows.Media.Color>(
                        new List<KeyValuePair<CIMColor, System.Windows.Media.Color>>()
                        {
                            new KeyValuePair<CIMColor, System.Windows.Media.Color>(cimColor, mediaColor)
                        });

                // If another thread stored a bucket for this hash after the ContainsKey check,
                // this update replaces it with the new one-entry bucket.
                _cimColorHashToUIColor.AddOrUpdate(hash, (_) => dict, (k, v) => dict);
            }

            return dict;
        }

        /// <summary>
        /// Works like AddCIMColor but builds the brush through WPFHelper.GetSolidColorBrushAsFrozen
        /// and stores it in _cimColorHashToBrush.
        /// </summary>
        private ConcurrentDictionary<CIMColor, SolidColorBrush> AddBrushCimColor(int hash, CIMColor cimColor)
        {
            var uiColor = (System.Windows.Media.Color) CIMColorToMediaColorConverter.ConvertBack(cimColor,
                typeof(System.Windows.Media.Color), System.Globalization.CultureInfo.InvariantCulture);
            var brush = WPFHelper.GetSolidColorBrushAsFrozen(uiColor);
            ConcurrentDictionary<CIMColor, System.Windows.Media.SolidColorBrush>
                dict = null;

            if (_cimColorHashToBrush.ContainsKey(hash))
            {
                dict = _cimColorHashToBrush[hash];
                // As in AddCIMColor, a brush already in the bucket is kept.
                dict?.AddOrUpdate(cimColor, brush, (k, v) => v);
            }
            else
            {
                dict =
                    new ConcurrentDictionary<CIMColor, System.Windows.Media.SolidColorBrush>(
                        new List<KeyValuePair<CIMColor, System.Windows.Media.SolidColorBrush>>()
                        {
                            new KeyValuePair<CIMColor, System.Windows.Media.SolidColorBrush>(cimColor, brush)
                        });

                // As in AddCIMColor, a bucket added meanwhile by another thread is replaced.
                _cimColorHashToBrush.AddOrUpdate(hash, (_) => dict, (k, v) => dict);
            }

            return dict;
        }
    }
}
