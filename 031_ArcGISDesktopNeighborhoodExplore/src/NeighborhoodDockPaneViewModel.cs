/*
 * Drives a dock pane that follows the layer selected in the map's table of contents and keeps one
 * neighborhood parameter object per layer in a URI-keyed cache. Selection-change events
 * (subscribed while the pane is shown) and OnShow send feature layers through AddLayerInCache,
 * which creates or reuses the cache entry and makes it current; group layers are resolved through
 * alias keys added by AssignDerivedToCache. UpdateStateCalculation receives the outcome code of a
 * calculation, toggles the layer's editability and updates the banner. Layer removal, map close
 * and project close events run RemoveCachedInformation or CleanCache. These remove the helper
 * group layers, restore each layer's original editability and evict the cache entries.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    internal class NeighborhoodDockPaneViewModel : DockPane
    {

        /// <summary>
        /// Starts true so the pane content stays hidden until a usable layer becomes current.
        /// </summary>
        private bool _hideAll = true;

        public ILayerWithNeighborhoodInfo CurrentLayerWithNeighborhoodInfo
        {
            get
            {
                return _currentLayerWithNeighborhoodInfo;
            }
            set
            {
                // Bound by the view; the current entry is swapped whenever a different layer or
                // cached group layer is selected.
                SetProperty(ref _currentLayerWithNeighborhoodInfo, value, () => CurrentLayerWithNeighborhoodInfo);
            }
        }

        /// <summary>
        /// Creates one in-memory connection on first use and hands the same instance back on every
        /// later call, so spider layer cleanup always works against the same database.
        /// </summary>
        internal MemoryConnectionProperties GetConnection()
        {
            if (_memoryConnectionProperties != null)
                return _memoryConnectionProperties;

            if (_memoryConnectionProperties == null)
                _memoryConnectionProperties = new MemoryConnectionProperties("NeighborExplorerDatabase");

            return _memoryConnectionProperties;

        }

        /// <summary>
        /// Mirrors CurrentLayerWithNeighborhoodInfo cast to ParametersViewModel; the code assigns
        /// both together so the view binds to the same object.
        /// </summary>
        public ParametersViewModel Parameters
        {
            get
            {
                return _parameters;
            }

            set
            {
                SetProperty(ref _parameters, value, () => Parameters);
            }
        }

        public bool HideAll
        {
            get
            {
                return _hideAll;
            }

            set
            {
                SetProperty(ref _hideAll, value, () => HideAll);
            }
        }

        public string LayerNotValidMessage => LocalResources.NeighborhoodResources.LayerNotValidMessage;

        /// <summary>
        /// Set only by DisableNeighborhoodExplorer, when the most recently selected layer has a
        /// broken data source, and reset by EnableNeighborhoodExplorer.
        /// </summary>
        public bool ShowInvalidDataSourceWarning
        {
            get { return _showInvalidDataSourceWarning; } set
            {
                SetProperty(ref _showInvalidDataSourceWarning, value, () => ShowInvalidDataSourceWarning);
            }
        }

        public string TabText
        {
            get
            {
                return _tabText;
            }
            set
            {
                SetProperty(ref _tabText, value, () => TabText);
            }
        }


        /// <summary>
        /// Attaches SelectedLayersChanged to the table of contents selection; OnShow pairs it with
        /// UnSubscribeSelectedLayer through _subscribedToEvent so the handler is not attached
        /// twice.
        /// </summary>
        public void SubscribeSelectedLayer()
        {
            NeighborhoodExplorerModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged += SelectedLayersChanged;
            // Counter of net subscriptions, written to the trace output only.
            count++;
            Trace.WriteLine($"Count sub {count}");

        }

        public void UnSubscribeSelectedLayer()
        {
            NeighborhoodExplorerModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged -= SelectedLayersChanged;
            count--;
            Trace.WriteLine($"Count sub {count}");

        }

        // this was created to avoid update cahce when the active map change
        internal void AssignDerivedToCache(string uri)
        {
           // The entry stored under the alias URI is the same object as the current entry, so
           // later lookups by that URI (group layer selection, CleanCache) reach the same
           // parameters.
           lock (_lock)
            { 
                if (!_cacheLayers.ContainsKey(uri))
                {
                    _cacheLayers[uri] = CurrentLayerWithNeighborhoodInfo;
                }
            }
        }

        /// <summary>
        /// Lets other code rerun the show or hide logic without the framework raising OnShow.
        /// </summary>
        internal void ReevaluateOnShow(bool visible)
        {
            OnShow(visible);
        }


        protected override void OnShow(bool visible)
        {
            // Hiding clears the highlight but keeps the selection subscription while any layer is
            // being edited, so selection tracking continues during an edit session.
            if (!visible)
            {
                if (Parameters?.HighlightedNeighbor != null)
                {
                    Parameters.HighlightedNeighbor = null;
                }
                // Nothing to detach when the handler was never attached, for example when the pane
                // is hidden twice.
                if (!_subscribedToEvent)
                {
                    return;
                }
                if (!Parameters.EditingViewModel.IsAnyLayerEditing)
                {
                    _subscribedToEvent = false;
                    UnSubscribeSelectedLayer();
                }
            }
            else
            {
                // A second show while already subscribed would attach the handler twice, so it
                // returns early.
                if (_subscribedToEvent)
                {
                    return;
                }
                _subscribedToEvent = true;
                SubscribeSelectedLayer();
                // Processes the layer that was already selected before the pane appeared, since no
                // selection event fires for it.
                Layer selectedLayer = NeighborhoodExplorerModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;

                if (selectedLayer != null)
                {
                    // Mosaic layers are not supported; the pane is disabled but still counts as
                    // activated.
                    if (selectedLayer is MosaicLayer)
                    {
                        DisableNeighborhoodExplorer();
                        _activated = true;
                        return;
                    }
                    _currenURI = selectedLayer.URI;
                    var newFLayer = selectedLayer as FeatureLayer;

                    if (newFLayer != null)
                    {
                        AddLayerInCache(newFLayer);
                    }
                }
                _activated = true;

            }
        }

        /// <summary>
        /// Evicts every cache key whose entry points at the layer with this URI, covering the
        /// layer's own key and any group-layer alias keys. Processing is stopped and the original
        /// editability restored only once, at the first match, because aliases share the same
        /// entry. Being async void, callers do not wait for it.
        /// </summary>
        private async void RemoveCachedInformation(string uriLayer)
        {
            List<string> keysToDeleteFromCache = new List<string>();
            bool firstMatchHandled = false;
            // Iterates a copy because entries are removed from the cache afterwards, and the await
            // inside the loop lets other code touch the dictionary meanwhile.
            foreach (KeyValuePair<string, ILayerWithNeighborhoodInfo> keyValue in _cacheLayers.ToList())
            {
                if (keyValue.Value?.Layer?.URI != null && keyValue.Value.Layer.URI == uriLayer)
                {
                    if (!firstMatchHandled)
                    {
                        keyValue.Value.StopProcessing("");
                        keyValue.Value.ClearEditingViewModel();
                        await QueuedTask.Run(() =>
                        {
                            if (keyValue.Value.Layer != null)
                            {
                                try
                                {
                                    if (keyValue.Value.IsApplied)
                                    {
                                        // Restores the editability recorded when the entry was
                                        // created, but only when a calculation had been applied;
                                        // the lookup goes by the layer's own URI key.
                                        keyValue.Value.Layer.SetEditable(_cacheLayers[keyValue.Value.Layer.URI].IsEditableFirstState);
                                    }
                                }
                                catch
                                {
                                    //exceptions while deleting    
                                }
                            }
                        });
                        firstMatchHandled = true;
                    }
                    keysToDeleteFromCache.Add(keyValue.Key);

                }
            }

            foreach (string key in keysToDeleteFromCache)
            {
                // An entry keyed by the layer URI itself is kept while its CanCleanCache is false;
                // UpdateStateCalculation lowers that flag around RemoveGroupLayer so the entry
                // survives the group layer removal. Example: keys "L" and "G" both map to layer L;
                // "G" is always removed, "L" only when CanCleanCache is true.
                if (!(key == uriLayer && _cacheLayers.ContainsKey(uriLayer) && _cacheLayers[uriLayer].CanCleanCache == false))
                {
                    _cacheLayers.Remove(key);
                }
            }
        }

        /// <summary>
        /// Handles map layer removal in two ways. Removing a cached group layer whose calculation
        /// was applied purges its layer's entries. Removing the current feature layer stops
        /// processing, deletes its group layer, restores editability, evicts it and hides the pane.
        /// </summary>
        private async void OnRemoveLayers(LayerEventsArgs obj)
        {
            foreach (Layer deletedlayer in obj.Layers)
            {
                GroupLayer gl = deletedlayer as GroupLayer;
                // Skipped while _allowRemoveCache is false, which this handler sets around its own
                // RemoveGroupLayer call so that removing the helper group layer does not purge the
                // entry being handled here.
                if (gl != null && !_allowRemoveCache && _cacheLayers.ContainsKey(gl.URI) && _cacheLayers[gl.URI].IsApplied)
                {
                    if (_cacheLayers[gl.URI]?.Layer?.URI != null)
                    {
                        string uriLayer = _cacheLayers[gl.URI].Layer.URI;
                        RemoveCachedInformation(uriLayer);
                    }
                }

                // With no current layer there is nothing to show, so the pane content is hidden on
                // every removal.
                if (CurrentLayerWithNeighborhoodInfo?.Layer == null)
                {
                    HideAll = true;
                }
                else if (CurrentLayerWithNeighborhoodInfo.Layer.URI == deletedlayer.URI)
                {
                    var ParametersVM = CurrentLayerWithNeighborhoodInfo as ParametersViewModel;
                    ParametersVM.StopProcessing(ParametersVM.Layer.URI);
                    _allowRemoveCache = false;
                    ParametersVM.RemoveGroupLayer();
                    _allowRemoveCache = true;
                    // Restoring editability runs on the queued worker thread; any failure is
                    // swallowed so the eviction below still happens.
                    await QueuedTask.Run(() =>
                    {

                        try
                        {
                            FeatureLayer editingLayer = ParametersVM.Layer;
                            if (editingLayer != null)
                            {
                                try
                                {
                                    if (_cacheLayers[ParametersVM.Layer.URI].IsApplied)
                                    {
                                        editingLayer.SetEditable(_cacheLayers[ParametersVM.Layer.URI].IsEditableFirstState);
                                    }
                                }
                                catch
                                {
                                    //exceptions while setting editing    
                                }
                            }
                        }
                        catch
                        {
                            //exceptions while deleting    
                        }

                    });

                    // Eviction happens after the await, by the feature layer's URI only; alias
                    // keys for its group layer are not touched here.
                    if (_cacheLayers.ContainsKey(ParametersVM.Layer.URI))
                    {
                        _cacheLayers.Remove(ParametersVM.Layer.URI);
                    }
                    HideAll = true;
                }

            }
        }

        /// <summary>
        /// Refreshes field names from joins for the cached entry at this URI; does nothing when the
        /// URI is not cached.
        /// </summary>
        public void HasFieldsChangedInCache(string URI)
        {
            if (_cacheLayers.ContainsKey(URI))
            {
                _cacheLayers[URI].UpdateFieldNameFromJoin();
            }
        }

        /// <summary>
        /// Maps a layer URI, either a feature layer's or an alias such as a group layer's, to its
        /// neighborhood parameters; several keys may share one entry.
        /// </summary>
        private Dictionary<string, ILayerWithNeighborhoodInfo> _cacheLayers = new Dictionary<string, ILayerWithNeighborhoodInfo>();

        /// <summary>
        /// Starts with an empty parameter object so bindings have a non-null target before any
        /// layer is selected.
        /// </summary>
        private ILayerWithNeighborhoodInfo _currentLayerWithNeighborhoodInfo = new ParametersViewModel();
        private ParametersViewModel _parameters = new ParametersViewModel();

        private string _tabText = LocalResources.NeighborhoodResources.NeighborhoodExplorer;

        bool _allowRemoveCache = true;

        /// <summary>
        /// Instance field initializers run before this body, so _lock already exists when
        /// collection synchronization is enabled. Besides subscribing the app events, it seeds the
        /// cache when a feature layer with a working data source is already selected.
        /// </summary>
        protected NeighborhoodDockPaneViewModel()
        {
            BindingOperations.EnableCollectionSynchronization(_cacheLayers, _lock);
            LayersRemovedEvent.Subscribe(OnRemoveLayers);
            MapClosedEvent.Subscribe(OnMapClosed);
            ProjectClosingEvent.Subscribe(OnProjectClosing);
            ProjectClosedEvent.Subscribe(OnProjectClosed);
            ProjectOpenedEvent.Subscribe(OnProjectOpened);

            var selectedLayer = NeighborhoodExplorerModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;

            if ((selectedLayer != null) && (selectedLayer != null) && (selectedLayer.ConnectionStatus != ConnectionStatus.Broken))
            {
                ParametersViewModel pvm = new ParametersViewModel();
                pvm.Layer = selectedLayer;
                pvm.GeometryType = selectedLayer.ShapeType;
                // Records the layer's editability before any calculation, so it can be restored
                // after a run or on cleanup.
                pvm.IsEditableFirstState = selectedLayer.IsEditable;
                pvm.InitializeList();
                pvm.InitializeLayerUnits();

                CurrentLayerWithNeighborhoodInfo = pvm;
                Parameters = CurrentLayerWithNeighborhoodInfo as ParametersViewModel;
                _cacheLayers[selectedLayer.URI] = CurrentLayerWithNeighborhoodInfo;

                EnableNeighborhoodExplorer();

            }
        }

        /// <summary>
        /// On every project open the explorer is closed and the pane hidden, so no state from a
        /// previous project is shown.
        /// </summary>
        private void OnProjectOpened(ProjectEventArgs obj)
        {
            var dockpane = FrameworkApplication.DockPaneManager.Find(_dockPaneID);
            Commands.CloseNeighborhoodExplorer();
            if (dockpane != null)
            {
                dockpane.Hide();
            }
        }

        /// <summary>
        /// Clears only entries belonging to the closed map; a close event without a resolvable map
        /// is ignored.
        /// </summary>
        private void OnMapClosed(MapClosedEventArgs obj)
        {

            if (obj.MapPane?.MapView?.Map != null)
            {
                CleanCache(obj.MapPane.MapView.Map.URI);
            }
        }

        /// <summary>
        /// Translates a calculation result code into a banner message and updates the entry cached
        /// under layerURI; codes not listed, such as 0 or 1, fall to "done" and count as success.
        /// Example: 1 gives success, IsApplied true and the layer set non-editable; 17 gives a
        /// warning but still takes the failure path, since only "done" counts as success. Unknown
        /// URIs only compute the message and change nothing.
        /// </summary>
        internal void UpdateStateCalculation(string layerURI, int typeMessage)
        {
            string stringMessage = "done";
            MessageType messageType = MessageType.Information;
            bool showWarning = true;

            switch (typeMessage)
            {
                case -1:
                    stringMessage = LocalResources.NeighborhoodResources.Error__1;
                    messageType = MessageType.Error;
                    break;
                case 2:
                    stringMessage = LocalResources.NeighborhoodResources.Error_2;
                    messageType = MessageType.Error;
                    break;
                case 3:
                    stringMessage = LocalResources.NeighborhoodResources.Error_3;
                    messageType = MessageType.Error;
                    break;
                case 4:
                    stringMessage = LocalResources.NeighborhoodResources.Error_4;
                    messageType = MessageType.Error;
                    break;
                case 5:
                    stringMessage = LocalResources.NeighborhoodResources.Error_5;
                    messageType = MessageType.Error;
                    break;
                case 6:
                    stringMessage = LocalResources.NeighborhoodResources.Error_6;
                    messageType = MessageType.Error;
                    break;
                case 7:
                    stringMessage = LocalResources.NeighborhoodResources.Error_7;
                    messageType = MessageType.Error;
                    break;
                case 8:
                    stringMessage = LocalResources.NeighborhoodResources.Error_8;
                    messageType = MessageType.Error;
                    break;
                case 9:
                    stringMessage = LocalResources.NeighborhoodResources.Error_9;
                    messageType = MessageType.Error;
                    break;
                case 15:
                    stringMessage = LocalResources.NeighborhoodResources.Error_15;
                    messageType = MessageType.Error;
                    break;
                case 16:
                    stringMessage = LocalResources.NeighborhoodResources.Error_16;
                    messageType = MessageType.Error;
                    break;
                // Codes 17 and 18 are shown as warnings; all other listed codes are errors.
                case 17:
                    stringMessage = LocalResources.NeighborhoodResources.Error_17;
                    messageType = MessageType.Warning;
                    break;
                case 18:
                    stringMessage = LocalResources.NeighborhoodResources.Error_18;
                    messageType = MessageType.Warning;
                    break;
                case 19:
                    stringMessage = LocalResources.NeighborhoodResources.Error_19;
                    messageType = MessageType.Error;
                    break;
                case 20:
                    stringMessage = LocalResources.NeighborhoodResources.Error_20;
                    messageType = MessageType.Error;
                    break;
                case 21:
                    stringMessage = LocalResources.NeighborhoodResources.Error_21;
                    messageType = MessageType.Error;
                    break;
                case 22:
                    stringMessage = LocalResources.NeighborhoodResources.Error_22;
                    messageType = MessageType.Error;
                    break;
                case 23:
                    stringMessage = LocalResources.NeighborhoodResources.Error_23;
                    messageType = MessageType.Error;
                    break;
                default:
                    stringMessage = "done";
                    messageType = MessageType.None;
                    break;
            }
            lock (_lock)
            {
                if (_cacheLayers.ContainsKey(layerURI))
                {
                    if (stringMessage == "done")
                    {
                        stringMessage = LocalResources.NeighborhoodResources.Information_1;
                        // On success the layer is made read-only, and IsApplied tells the cleanup
                        // paths to restore IsEditableFirstState later.
                        _cacheLayers[layerURI].IsApplied = true;
                        messageType = MessageType.Success;
                        FeatureLayer editingLayer = _cacheLayers[layerURI].Layer;
                        if (editingLayer != null)
                        {
                            try
                            {
                                editingLayer.SetEditable(false);
                            }
                            catch
                            {
                                //exceptions while setting editing    
                            }
                        }
                    }
                    else //when error
                    {
                        FeatureLayer editingLayer = _cacheLayers[layerURI].Layer;
                        if (editingLayer != null)
                        {
                            try
                            {
                                editingLayer.SetEditable(_cacheLayers[layerURI].IsEditableFirstState);
                            }
                            catch
                            {
                                //exceptions while setting editing    
                            }
                        }
                        // On failure, CanCleanCache is false during RemoveGroupLayer so
                        // RemoveCachedInformation keeps this entry; the flag is then raised again
                        // and the layer reselected.
                        _cacheLayers[layerURI].IsApplied = false;
                        _cacheLayers[layerURI].CanCleanCache = false;
                        ParametersViewModel pvm = _cacheLayers[layerURI] as ParametersViewModel;
                        pvm.RemoveGroupLayer();
                        _cacheLayers[layerURI].CanCleanCache = true;
                        pvm.SelectCurrentLayer();
                    }

                    // Runs for both outcomes: shows the banner, clears the busy icon, resets the
                    // status and refreshes statistics, then re-enables Apply on every cached
                    // entry.
                    NEUtilities.SetMessageBanner(_cacheLayers[layerURI], messageType, stringMessage, showWarning);
                    _cacheLayers[layerURI].ProcessingIcon = false;
                    ParametersViewModel vm = _cacheLayers[layerURI] as ParametersViewModel;
                    vm.SetStatus(1);
                    vm.GetStatistics();
                    ChangeAllApplyButtonState(true);

                }
            }

        }

        /// <summary>
        /// Resets every cached entry whose status is "Running" by calling SetStatus(1); with MapURI
        /// set, only entries whose layer belongs to that map. Keys are copied first and rechecked
        /// because each await lets the cache change. As async void, callers continue before it
        /// finishes.
        /// </summary>
        public async void StopRunningProccesses(string MapURI = null)
        {
            if (_cacheLayers != null)
            {
                List<string> listUri = _cacheLayers.Keys.ToList();
                foreach (var uri in listUri)
                {
                    if (_cacheLayers.ContainsKey(uri))
                    {
                        ParametersViewModel vm = _cacheLayers[uri] as ParametersViewModel;
                        if (MapURI == null)
                        {
                            string status = await vm.GetStatus();

                            if ((status != null) && (status == "Running"))
                            {
                                vm.SetStatus(1);
                            }
                        }
                        else
                        {
                            if (vm?.Layer?.Map?.URI != null && vm.Layer.Map.URI == MapURI)
                            {
                                string status = await vm.GetStatus();

                                if ((status != null) && (status == "Running"))
                                {
                                    vm.SetStatus(1);
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Apply state on every entry; an entry shared by alias keys is simply set more
        /// than once.
        /// </summary>
        public void ChangeAllApplyButtonState(bool state)
        {
            if (_cacheLayers != null)
            {
                foreach (var uri in _cacheLayers.Keys)
                {
                    _cacheLayers[uri].EnabledApply_Layer = state;
                }
            }
        }

        /// <summary>
        /// Clears the current neighbor display. The auxiliary layer in the group gets a filter on
        /// negative object IDs so it draws nothing, and the spider layer is cleaned through the
        /// shared in-memory connection. The editing selection is cleared only when asked. Being
        /// async void, the view-model resets below may run before those awaits finish.
        /// </summary>
        public async void ClearSelection(bool cleanEditingCache)
        {

            if (CurrentLayerWithNeighborhoodInfo != null &&
                CurrentLayerWithNeighborhoodInfo.URIinGroup != null)
            {

                FeatureLayer neighbors = NEUtilities.GetAuxiliarLayerInNEGroupLayer(CurrentLayerWithNeighborhoodInfo);

                if (neighbors != null)
                {
                    await QueuedTask.Run(() =>
                    {
                        string whereClause = $"{CurrentLayerWithNeighborhoodInfo.OIDFieldName} < 0";
                        neighbors.SetDefinitionQuery(whereClause);
                    });
                }

                //delete layers
                if (NEUtilities.GetSpiderLayer(CurrentLayerWithNeighborhoodInfo) != null)
                {
                    MemoryConnectionProperties memoryConnectionProperties = GetConnection();
                    await NEUtilities.CleanSpiderLayer(this, memoryConnectionProperties);
                }
            }

            //remove selecion in editing
            if (cleanEditingCache)
            {
                Parameters.ClearEditingViewModel();
            }

            Parameters.SelectedNeighbor = null;
            Parameters.HighlightedNeighbor = null;
            Parameters.SelectionData.Clear();
        }


        /// <summary>
        /// Drops every entry without restoring editability or removing group layers, unlike
        /// CleanCache.
        /// </summary>
        public void ClearCache()
        {
            lock (_lock)
            {
                _cacheLayers.Clear();
            }
        }

        public void Clear()
        {

        }

        string _layer = "";

        public string Layer
        {
            get { return _layer; }
            set { SetProperty(ref _layer, value, () => Layer); }
        }


        /// <summary>
        /// Static entry point: looks up the pane by its ID, hides its content when no layer is
        /// current, then activates it; does nothing when the pane is not found.
        /// </summary>
        internal static void Show()
        {
            var dockpane = FrameworkApplication.DockPaneManager.Find(_dockPaneID);
            if (dockpane == null)
                return;
            if (dockpane is NeighborhoodDockPaneViewModel)
                (dockpane as NeighborhoodDockPaneViewModel).HideAll = (dockpane as NeighborhoodDockPaneViewModel).CurrentLayerWithNeighborhoodInfo == null;
            dockpane.Activate();
        }

        #region Diposed
        /// <summary>
        /// Runs at most once, guarded by _disposedFlag; it detaches the app events and cleans the
        /// whole cache, then resets the activation and subscription flags.
        /// </summary>
        private void Disposed()
        {
            if (_disposedFlag) return;


            MapClosedEvent.Unsubscribe(OnMapClosed);

            ProjectClosingEvent.Unsubscribe(OnProjectClosing);
            ProjectOpenedEvent.Unsubscribe(OnProjectOpened);

            LayersRemovedEvent.Unsubscribe(OnRemoveLayers);

            CleanCache();

            _disposedFlag = true;
            _activated = false;

            _subscribedToEvent = false;
        }

        long count = 0;
        /// <summary>
        /// Cleans only when the cache has entries and the close was not already cancelled.
        /// CleanCache is async void, so the returned completed task does not wait for it.
        /// </summary>
        private Task OnProjectClosing(ProjectClosingEventArgs e)
        {
            if (_cacheLayers.Count <= 0)
            {
                return Task.CompletedTask;
            }

            if (e.Cancel)
            {
                return Task.CompletedTask;
            }

            CleanCache();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Cleans whatever is still cached after the project has closed; returns at once when the
        /// cache is empty.
        /// </summary>
        private void OnProjectClosed(ProjectEventArgs e)
        {

            if (_cacheLayers.Count <= 0)
            {
                return;
            }
            CleanCache();
        }

        UniqueFieldsDock _uniqueFieldsDock;
        public UniqueFieldsDock UniqueFieldsCombDock
        { get { return _uniqueFieldsDock; }
            set { SetProperty(ref _uniqueFieldsDock, value, () => UniqueFieldsCombDock); }
        }

        UniqueFields _uniqueFields;
        public UniqueFields UniqueFieldsComb
        {
            get { return _uniqueFields; }
            set { SetProperty(ref _uniqueFields, value, () => UniqueFieldsComb); }
        }

        MemoryConnectionProperties _memoryConnectionProperties;
        bool _showInvalidDataSourceWarning;
        /// <summary>
        /// Lock object used for the WPF collection synchronization of _cacheLayers and for the lock
        /// blocks around cache reads and writes.
        /// </summary>
        object _lock = new object();

        #endregion Disposed

        #region Events Handlers

        /// <summary>
        /// Makes the given feature layer current: a new cache entry is built on first sight,
        /// otherwise the cached one is reused and the pane enabled. Null layers and layers with
        /// broken data sources are ignored. _currenURI is updated so GetCurrentLayerFromCache
        /// returns this layer.
        /// </summary>
        internal void AddLayerInCache(FeatureLayer feaLayer)
        {
            if ((feaLayer == null) || (feaLayer.ConnectionStatus == ConnectionStatus.Broken))
            {
                return;
            }
            lock (_lock)
            {
                _currenURI = feaLayer.URI;



                if (!_cacheLayers.ContainsKey(feaLayer.URI))
                {
                    ParametersViewModel pvm = new ParametersViewModel();
                    pvm.Layer = feaLayer;
                    pvm.GeometryType = feaLayer.ShapeType;
                    pvm.IsEditableFirstState = feaLayer.IsEditable;
                    pvm.InitializeList();
                    pvm.InitializeLayerUnits();

                    CurrentLayerWithNeighborhoodInfo = pvm;
                    Parameters = CurrentLayerWithNeighborhoodInfo as ParametersViewModel;
                    _cacheLayers[_currenURI] = CurrentLayerWithNeighborhoodInfo;

                    // activate
                    EnableNeighborhoodExplorer();

                }
                else
                {
                    // TryGetValue writes straight into the backing field, so no change
                    // notification fires and a miss leaves it null; the new object created below
                    // is assigned through the property instead.
                    if (!_cacheLayers.TryGetValue(_currenURI, out _currentLayerWithNeighborhoodInfo))
                    {
                        //momentaneal fix, feaLayer should not be null
                        if (feaLayer != null)
                        {
                            ParametersViewModel pvm = new ParametersViewModel();
                            pvm.Layer = feaLayer;
                            pvm.GeometryType = feaLayer.ShapeType;
                            pvm.IsEditableFirstState = feaLayer.IsEditable;
                            pvm.InitializeList();
                            pvm.InitializeLayerUnits();

                            CurrentLayerWithNeighborhoodInfo = pvm;
                        }
                    }
                    if (CurrentLayerWithNeighborhoodInfo != null)
                    {
                        Parameters = CurrentLayerWithNeighborhoodInfo as ParametersViewModel;
                        EnableNeighborhoodExplorer();
                    }
                }
                // Marks the pane active for every usable layer, whether it was new or already
                // cached.
                _activated = true;
            }
        }

        /// <summary>
        /// A group layer counts as known only when its URI was registered as an alias key. A hit
        /// makes that entry current and updates the caption with the underlying feature layer's
        /// name. TryGetValue sets the backing field, so NotifyPropertyChanged is raised by hand. On
        /// a miss the same call leaves the field null.
        /// </summary>
        internal bool CheckGroupInCache(GroupLayer gLayer)
        {
            if (_cacheLayers.TryGetValue(gLayer.URI, out _currentLayerWithNeighborhoodInfo))
            {
                Parameters = CurrentLayerWithNeighborhoodInfo as ParametersViewModel;
                Caption = LocalResources.NeighborhoodResources.NeighborhoodExplorer + " - " + CurrentLayerWithNeighborhoodInfo?.Layer?.Name;
                NotifyPropertyChanged("CurrentLayerWithNeighborhoodInfo");
                HideAll = false;
                return true;
            }
            return false;
        }

        string _currenURI;
        bool _disposedFlag;


        /// <summary>
        /// Hides the pane content and resets the caption and tab text. Editing layer visibility is
        /// rechecked through Parameters, which the code expects to be non-null here. The
        /// invalid-source warning appears only when the most recent selection has a broken
        /// connection.
        /// </summary>
        internal void DisableNeighborhoodExplorer()
        {
            HideAll = true;
            Caption = LocalResources.NeighborhoodResources.NeighborhoodExplorer;
            TabText = Caption;
            Parameters.EditingViewModel.CheckEditingLayerVisibility();
            ConnectionStatus? broken = NeighborhoodExplorerModule.MappingInternal?.ActiveTOC?.MostRecentlySelectedLayer?.ConnectionStatus;

            ShowInvalidDataSourceWarning = broken.HasValue && (broken.GetValueOrDefault() == ConnectionStatus.Broken);
        }

        /// <summary>
        /// Works only with a current entry; the caption becomes the explorer title plus the layer
        /// name. The code expects the current entry's Layer to be non-null.
        /// </summary>
        internal void EnableNeighborhoodExplorer()
        {
            if (CurrentLayerWithNeighborhoodInfo != null)
            {
                ShowInvalidDataSourceWarning = false;
                HideAll = false;
                Caption = LocalResources.NeighborhoodResources.NeighborhoodExplorer + " - " + CurrentLayerWithNeighborhoodInfo.Layer.Name;
                TabText = Caption;


            }
        }

        bool _activated;
        bool _subscribedToEvent;
        /// <summary>
        /// The checks run in order and each disables the pane and stops: nothing selected, active
        /// view not a 2D map, more than one layer selected, mosaic layer. Group layers are resolved
        /// through the cache; everything else goes to AddLayerInCache.
        /// </summary>
        private void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //if is selecting something that is not a layer
            if (NeighborhoodExplorerModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer == null)
            {
                DisableNeighborhoodExplorer();
                return;
            }

            //check if the active view is a map
            var activeMapView = MapView.Active;
            if ((activeMapView == null) || (activeMapView.Map?.MapType != MapType.Map))
            {
                DisableNeighborhoodExplorer();
                return;
            }

            // Multiple selection is not supported; the pane is disabled even when every selected
            // layer is a feature layer.
            if ((NeighborhoodExplorerModule.MappingInternal.ActiveTOC.SelectedLayers is not null) && (NeighborhoodExplorerModule.MappingInternal.ActiveTOC.SelectedLayers.Count > 1))
            {
                DisableNeighborhoodExplorer();
                return;
            }

            var selectedLayer = NeighborhoodExplorerModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
            Trace.WriteLine($"_active = {_activated} ");
            if (selectedLayer is MosaicLayer)
            {
                DisableNeighborhoodExplorer();
                return;
            }
            _currenURI = selectedLayer.URI;


            FeatureLayer newFLayer = selectedLayer as FeatureLayer;

            GroupLayer gLayer = selectedLayer as GroupLayer;

            if (gLayer != null)
            {
                if (CheckGroupInCache(gLayer))
                {
                    Parameters.EditingViewModel?.CheckEditingLayerVisibility();
                    return;
                }
                else
                {
                    DisableNeighborhoodExplorer();
                    return;

                }
            }

            // A non-feature or broken layer disables the pane; AddLayerInCache is still called but
            // returns at once for such input.
            if ((newFLayer == null) || (newFLayer.ConnectionStatus == ConnectionStatus.Broken))
            {
                DisableNeighborhoodExplorer();
            }

            AddLayerInCache(newFLayer);

            _activated = true;

            Parameters.EditingViewModel?.CheckEditingLayerVisibility();

        }
        /// <summary>
        /// Removes the helper group layers and cached entries for one map, or for every map when
        /// MapURI is null. Group layers are found per entry, de-duplicated by URI and grouped by
        /// map name, then removed on the queued worker thread. Example: map A with layer L cached
        /// under "L" and group alias "G" yields uriDelete [L], and both keys are evicted since both
        /// entries point to L. Restoration runs before eviction.
        /// </summary>
        internal async void CleanCache(string MapURI = null)
        {
            // Not awaited, so status resets run alongside the cleanup below.
            StopRunningProccesses(MapURI);

            var keys = _cacheLayers.Keys;
            // remove group layers
            var mapGroupLayer = new Dictionary<string, GroupLayer>();
            foreach (var item in keys)
            {
                var gLyr = NEUtilities.GetGroupLayer(_cacheLayers[item], _cacheLayers[item].Layer.Map);
                if (gLyr != null)
                {
                    mapGroupLayer[gLyr.URI] = gLyr;
                }
            }

            Dictionary<string, List<Layer>> mapGr = new Dictionary<string, List<Layer>>();

            foreach (var item in mapGroupLayer.Keys)
            {
                if (mapGroupLayer[item].Map != null)
                {
                    if (!mapGr.ContainsKey(mapGroupLayer[item].Map.Name))
                    {
                        mapGr[mapGroupLayer[item].Map.Name] = new List<Layer>();
                    }

                    if (mapGroupLayer[item] != null)
                    {
                        mapGr[mapGroupLayer[item].Map.Name].Add(mapGroupLayer[item]);
                    }
                }
            }
            // With a MapURI, the alias lookup by group URI yields the feature layer URIs to evict
            // afterwards; without one, the list stays empty because the whole cache is cleared.
            var uriToRemoveFromCache = await QueuedTask.Run(() =>
            {
                List<string> uriDelete = new List<string>();
                foreach (var item in mapGr.Keys)
                {
                    if (mapGr[item] != null && mapGr[item].Count > 0)
                    {
                        var map = mapGr[item][0].Map;
                        if (MapURI == null)
                        {
                            map.RemoveLayers(mapGr[item]);
                        }
                        else if (map.URI == MapURI)
                        {
                            foreach (var groupLayer in mapGr[item])
                            {
                                var urilayerWithInfo = _cacheLayers[groupLayer.URI].Layer.URI;
                                uriDelete.Add(urilayerWithInfo);
                            }
                          
                            
                            
                            map.RemoveLayers(mapGr[item]);
                        }
                    }
                }
                return uriDelete;
            });

            //remove from cache   
            if (MapURI == null)
            {
                await QueuedTask.Run(() =>
                {
                    foreach (ILayerWithNeighborhoodInfo param in _cacheLayers.Values)
                    {
                        if (param.IsApplied)
                        {
                            FeatureLayer editingLayer = param.Layer;
                            if (editingLayer != null)
                            {
                                try
                                {
                                    editingLayer.SetEditable(param.IsEditableFirstState);
                                }
                                catch
                                {
                                    //exceptions while setting editing    
                                }
                            }
                        }
                    }

                });
                _cacheLayers.Clear();
                CurrentLayerWithNeighborhoodInfo = null;
            }
            else
            //based in uri
            {
                // Iterates a copy of the keys because entries are removed inside the loop and the
                // awaits may interleave with other cache changes.
                string[] keysValues = _cacheLayers.Keys.ToArray();
                for (int i = 0; i < keysValues.Length; i++)
                {
                    string cachedKey = keysValues[i];
                    var paramVM = _cacheLayers[cachedKey];
                    if (paramVM != null && paramVM?.Layer != null && uriToRemoveFromCache.Contains(paramVM.Layer.URI))
                    {
                        if (paramVM.IsApplied)
                        {
                            FeatureLayer editingLayer = paramVM.Layer;
                            if (editingLayer != null)
                            {
                                await QueuedTask.Run(() =>
                                {
                                    try
                                    {
                                        editingLayer.SetEditable(paramVM.IsEditableFirstState);

                                    }
                                    catch
                                    {
                                        //exceptions while setting editing    
                                    }
                                });

                            }
                        }
                        _cacheLayers[cachedKey] = null;
                        _cacheLayers.Remove(cachedKey);
                    }
                }

                // The current entry is cleared only when the closed map is the active one, so the
                // pane keeps showing a layer from another map.
                if (MapView.Active?.Map?.URI != null && MapView.Active.Map.URI == MapURI)
                {
                    CurrentLayerWithNeighborhoodInfo = null;
                }
               
            }
        }

        /// <summary>
        /// Looks up the entry for the last layer handled by AddLayerInCache or the selection
        /// handler; returns null when that URI is not cached.
        /// </summary>
        public ILayerWithNeighborhoodInfo GetCurrentLayerFromCache()
        {
            lock (_lock)
            {
                ILayerWithNeighborhoodInfo result;
                if (_cacheLayers != null && _cacheLayers.TryGetValue(_currenURI, out result))
                {
                    return result;
                }
                return null;
            }
        }

        #endregion

        #region Include focal
        bool _includeFocal;
        public bool IncludeFocal
        {
            get { return _includeFocal; }
            // Changing the focal option clears the displayed neighbor selection but keeps the
            // editing cache, so neighbors are not shown for the old setting.
            set
            {
                SetProperty(ref _includeFocal, value, () => IncludeFocal);
                ClearSelection(false);
            }
        }
        bool _enableIncludeFocal = true;
        public bool EnableIncludeFocal
        {
            get { return _enableIncludeFocal; }
            set
            {
                SetProperty(ref _enableIncludeFocal, value, () => EnableIncludeFocal);
            }
        }

        #endregion Include focal

        #region Const
        /// <summary>
        /// The pane ID used with DockPaneManager.Find in Show and OnProjectOpened.
        /// </summary>
        private const string _dockPaneID = "esri_neighborhood_configuration";
        private const string _menuID = "esri_neighborhood_configuration_Menu";

        #endregion Const
    }
}
