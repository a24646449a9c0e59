namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
    using ArcGIS.Core.CIM;
    using ArcGIS.Core.Data.NetworkDiagrams;
    using ArcGIS.Core.Events;
    using ArcGIS.Core.Internal.CIM;
    using ArcGIS.Desktop.Core;
    using ArcGIS.Desktop.Core.Events;
    using ArcGIS.Desktop.Framework;
    using ArcGIS.Desktop.Framework.Contracts;
    using ArcGIS.Desktop.Framework.Threading.Tasks;
    using ArcGIS.Desktop.Editing;
    using ArcGIS.Desktop.Internal.Framework.Controls;
    using ArcGIS.Desktop.Internal.Mapping;
    using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
    using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
    using LocalResources = ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
    using ArcGIS.Desktop.Mapping;
    using ArcGIS.Desktop.Mapping.Events;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;
    using System.Collections.Specialized;

    internal sealed partial class NetworkDiagramContext : PropertyChangedBase, IDisposable
    {
        #region Private Members

        #region Implement SingletonClass (Start)

        /// <summary>
        /// Holds the one live instance; the constructor throws while this field is set, so at most
        /// one context can be built.
        /// </summary>
        private static NetworkDiagramContext _singleton;

        #endregion Implement SingletonClass (End)

        #region Event Subscription

        /// <summary>
        /// Each subscription token is non-null only while its subscription is live;
        /// ManageSubscriptionToEvents tests for null to avoid subscribing twice and sets each token
        /// back to null after unsubscribing.
        /// </summary>
        private SubscriptionToken _onProjectClosingEventsToken;

        private SubscriptionToken _onMapClosingToken;

        private SubscriptionToken _onMapClosedToken;

        private SubscriptionToken _onActiveMapViewChangedToken;

        private SubscriptionToken _onTOCLayerRemovedToken;

        private SubscriptionToken _onTocLayerAddedToken;

        private SubscriptionToken _onSelectionChangedToken;

        private SubscriptionToken _onMapMemberChangedToken;

        private SubscriptionToken _onDiagramChangedToken;

        private SubscriptionToken _onChangedVersionToken;

        private SubscriptionToken _onLayerDataConnectionChangedToken;

        #endregion Event Subscription

        /// <summary>
        /// Maps a selected network identifier to the diagram template last chosen for it; the
        /// ActiveDiagramTemplate setter writes it and RefreshDiagramTemplates reads it to restore
        /// that choice when the template list is rebuilt.
        /// </summary>
        private readonly Dictionary<string, string> _activeTemplateDict;
        private readonly Dictionary<string, Diagram> _diagramDict;
        /// <summary>
        /// Maps a diagram layer URI to a diagram identifier; several layers can point to the same
        /// identifier, and an existing entry is never replaced by the add methods.
        /// </summary>
        private readonly Dictionary<string, string> _diagramLayerDict;
        /// <summary>
        /// Membership is set only through SetDirty and cleared when the layer is removed, so
        /// GetDiagramLayerPaths can split the layer paths into dirty and clean groups.
        /// </summary>
        private readonly HashSet<string> _dirtyDiagramLayers;  // diagramLayerPath
        /// <summary>
        /// Maps a network layer URI to the connection string the service reported for it, which
        /// acts as the network identifier.
        /// </summary>
        private readonly Dictionary<string, string> _networkLayerDict;
        /// <summary>
        /// These three strings start empty, and Uninitialize resets them to empty without raising
        /// change notifications.
        /// </summary>
        private string _activeNetwork = string.Empty;
        private string _selectedNetwork = string.Empty;
        private string _activeDiagramTemplate = string.Empty;
        private Diagram _activeDiagram;
        private Layer _activeNetworkLayer;
        private DiagramLayer _activeDiagramLayer;
        /// <summary>
        /// Template names for the network of ActiveNetworkLayer; RefreshDiagramTemplates clears and
        /// refills this same list in place.
        /// </summary>
        private readonly List<string> _diagramTemplates;
        private DiagramLayout _activeDiagramLayout;

        /// <summary>
        /// Guards every dictionary and the template list; it is assigned in the constructor, so no
        /// locking member may run before an instance exists.
        /// </summary>
        private static object _managerLock;

        private bool _disposed;
        /// <summary>
        /// Makes Initialize load the project once; Uninitialize clears it so the next Initialize
        /// reloads from the maps.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Holds one entry per GalleryType; the constructor seeds each entry with null, so a lookup
        /// can never miss a defined type.
        /// </summary>
        private readonly Dictionary<GalleryType, string> _defaultMapItems;

        #endregion Private Members

        #region Constructor
        
        /// <summary>
        /// Registers the singleton, creates every collection and subscribes to events, in that
        /// order. Subscribing reads MappingInternal.ActiveTOC.SelectedLayers, so the active table
        /// of contents must exist when the context is built. Event handlers can fire before
        /// Initialize has filled the dictionaries.
        /// </summary>
        internal NetworkDiagramContext()
        {
            // Implement SingletonClass (Start)
            if (_singleton != null)
            {
                // A second construction is refused rather than silently replacing the registered
                // instance.
                throw new InvalidOperationException(String.Format(LocalResources.ExceptionAndWarningRes.SeveralInstances, "_singleton"));
            }

            _singleton = this;

            // Implement Singleton (End)

            // Initialize fields
            _defaultMapItems = new Dictionary<GalleryType, string>();
            // Seeding every enum value with null means GetActiveMapGalleryItem reports "nothing
            // chosen" rather than failing for types nobody has set yet.
            foreach(GalleryType galleryType in Enum.GetValues(typeof(GalleryType)))
            {
                _defaultMapItems.Add(galleryType, null);
            }

            _activeTemplateDict = new Dictionary<string, string>();
            _diagramDict = new Dictionary<string, Diagram>();
            _diagramLayerDict = new Dictionary<string, string>();
            _dirtyDiagramLayers = new HashSet<string>();
            _networkLayerDict = new Dictionary<string, string>();
            _diagramTemplates = new List<string>();
            // The static lock is replaced at this point, so any code already holding the earlier
            // lock object no longer shares it with later callers.
            _managerLock = new object();

            // Subscriptions start here, before any call to Initialize, so handlers that run early
            // find empty dictionaries and treat every layer as unknown.
            ManageSubscriptionToEvents(true);
        }

        /// <summary>
        /// The finalizer reuses Dispose, and the _disposed flag limits the teardown to a single
        /// run.
        /// </summary>
        ~NetworkDiagramContext()
        {
            Dispose();
        }

        #endregion

        #region Interface IDisposable

        /// <summary>
        /// Unsubscribes first so no handler refills the dictionaries while Uninitialize clears
        /// them. A second call returns at once. Neither step resets _singleton.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            ManageSubscriptionToEvents(false);
            Uninitialize();

            _disposed = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the same list instance that RefreshDiagramTemplates clears and refills; the lock
        /// covers only the read of the reference.
        /// </summary>
        internal List<string> DiagramTemplates
        {
            get
            {
                lock (_managerLock)
                {
                    return _diagramTemplates;
                }
            }
        }

        /// <summary>
        /// The setter recomputes the propagate-network-to-diagram state on every assignment,
        /// including when the value is unchanged, so re-assigning the same layer still refreshes
        /// that state.
        /// </summary>
        internal Layer ActiveNetworkLayer
        {
            get { return _activeNetworkLayer; }
            private set
            {
                if (_activeNetworkLayer != value)
                    SetProperty(ref _activeNetworkLayer, value, () => ActiveNetworkLayer);

                UpdatePropagateNetworkToDiagramState();
            }
        }

        /// <summary>
        /// Change notification and the overwrite/extend/append state refresh happen only when the
        /// identifier actually changes; callers assign null to clear it.
        /// </summary>
        internal string SelectedNetwork
        {
            get { return _selectedNetwork; }
            private set
            {
                if (_selectedNetwork != value)
                {
                    SetProperty(ref _selectedNetwork, value, () => SelectedNetwork);
                    UpdateDiagramOverwriteState();
                }
            }
        }

        /// <summary>
        /// Assigning a layer activates its diagram and then refreshes the connection, store,
        /// propagate and dynamic/historical states. With null, ActiveDiagram keeps its old value,
        /// the connection and store updates return early, and the propagate states both end up
        /// deactivated because an empty path resolves to no network.
        /// </summary>
        internal DiagramLayer ActiveDiagramLayer
        {
            get { return _activeDiagramLayer; }
            private set
            {
                if (_activeDiagramLayer != value)
                    SetProperty(ref _activeDiagramLayer, value, () => ActiveDiagramLayer);

                // This runs before the state updates because
                // UpdateEnableDynamicControlAndHistoricalState reads ActiveDiagram and must see
                // the diagram of the new layer.
                if (_activeDiagramLayer != null)
                    ActivateDiagram(_activeDiagramLayer.URI);

                UpdateDiagramLayerConnectionState(_activeDiagramLayer);
                UpdateStoreState(_activeDiagramLayer);
                UpdatePropagateDiagramStates(_activeDiagramLayer);
                UpdateEnableDynamicControlAndHistoricalState();
            }
        }

        /// <summary>
        /// Every assignment, changed or not, refreshes the overwrite/extend/append states and the
        /// network-type states from the diagram now stored.
        /// </summary>
        internal Diagram ActiveDiagram
        {
            get { return _activeDiagram; }
            set
            {
                if (_activeDiagram != value)
                    SetProperty(ref _activeDiagram, value, () => ActiveDiagram);

                UpdateDiagramOverwriteState();
                UpdateDiagramTypeState();
            }
        }

        /// <summary>
        /// Only raises change notification; no framework state depends on it in this class.
        /// </summary>
        internal string ActiveNetwork
        {
            get { return _activeNetwork; }
            set
            {
                if (_activeNetwork != value)
                    SetProperty(ref _activeNetwork, value, () => ActiveNetwork);
            }
        }

        /// <summary>
        /// Besides notifying, the setter remembers the template for the current SelectedNetwork.
        /// Example: with SelectedNetwork "N1", assigning "T2" stores _activeTemplateDict["N1"] =
        /// "T2". Nothing is stored when the template is empty or SelectedNetwork is null.
        /// </summary>
        internal string ActiveDiagramTemplate
        {
            get { return _activeDiagramTemplate; }
            set
            {
                if (_activeDiagramTemplate != value)
                    SetProperty(ref _activeDiagramTemplate, value, () => ActiveDiagramTemplate);

                // The field is copied once so the null test and the dictionary key use the same
                // value.
                var selectedNetwork = _selectedNetwork;
                if (selectedNetwork == null || string.IsNullOrEmpty(_activeDiagramTemplate))
                    return;

                lock (_managerLock)
                {
                    _activeTemplateDict[selectedNetwork] = _activeDiagramTemplate;
                }
            }
        }

        /// <summary>
        /// The layout button is refreshed only when SetProperty reports a real change of value.
        /// </summary>
        internal DiagramLayout ActiveDiagramLayout
        {
            get { return _activeDiagramLayout; }
            set
            {
                if (SetProperty(ref _activeDiagramLayout, value, () => ActiveDiagramLayout))
                    UpdateDiagramLayoutControl();
            }
        }

        /// <summary>
        /// Set by OnProjectClosing and cleared at the end of Initialize; while it is true, most
        /// event handlers return without touching the dictionaries.
        /// </summary>
        private bool ProjectIsClosing { get; set; }

        /// <summary>
        /// True while a batch load runs, so SelectedLayersChanged ignores selection churn that the
        /// load itself causes.
        /// </summary>
        private bool IsUpdating { get; set; }

        #endregion Properties

        #region Internal Methods

        /// <summary>
        /// Returns null both for a type that was never set and for an unknown key.
        /// </summary>
        internal string GetActiveMapGalleryItem(GalleryType selType)
        {
            string mapName;
            if (_defaultMapItems.TryGetValue(selType, out mapName))
                return mapName;

            return null;
        }

        /// <summary>
        /// Adds the key if missing, otherwise overwrites it; a null map name is stored as given.
        /// </summary>
        internal void SetActiveMapGalleryItem(GalleryType selType, string mapName)
        {
            if (!_defaultMapItems.ContainsKey(selType))
            {
                _defaultMapItems.Add(selType, mapName);
                return;
            }

            _defaultMapItems[selType] = mapName;
        }

        /// <summary>
        /// A null map means "use the active map view"; otherwise the first view of that map is
        /// returned, or null when the map has no open view.
        /// </summary>
        internal MapViewInternal GetActiveGeoViewByMap(Map geoMap)
        {
            if (geoMap == null)
                return NetworkDiagramsModule.MappingInternal.ActiveMapView;

            var mapViews = NetworkDiagramsModule.MappingInternal.GetMapViews(geoMap);
            if (NetworkDiagramsUtil.IsEmpty(mapViews))
                return null;

            return mapViews[0];
        }

        /// <summary>
        /// Finds a displayed diagram-type map that contains a layer of the diagram named
        /// diagramName within the network of the given layer. The code resolves the layer to a
        /// network identifier, collects the identifiers of matching diagrams (culture-sensitive,
        /// case-sensitive compare of network identifier and name), collects the layer URIs that
        /// point to those diagrams, and returns the first qualifying map holding any of them.
        /// Returns null when any step finds nothing.
        /// </summary>
        internal Map GetContainerDiagramMap(Layer layer, string diagramName)
        {
            string networkIdentifier = GetNetworkIdentifier(layer);
            if (string.IsNullOrWhiteSpace(networkIdentifier) || string.IsNullOrWhiteSpace(diagramName))
                return null;

            var diagramLayerPaths = new List<string>();

            // Only the dictionary reads are locked; the later map scan works on the copied path
            // list.
            lock (_managerLock)
            {
                var identifiers = NetworkDiagramsUtil.Safe(_diagramDict
                    .Where(p => string.Compare(networkIdentifier, p.Value.NetworkIdentifier) == 0 && string.Compare(diagramName, p.Value.Name) == 0)
                    .Select(p => p.Value.DiagramIdentifier)).ToList();

                if (!NetworkDiagramsUtil.IsEmpty(identifiers))
                {
                    var layerPaths = NetworkDiagramsUtil.Safe(_diagramLayerDict
                        .Where(p => identifiers.Contains(p.Value))
                        .Select(p => p.Key)).ToList();

                    if (!NetworkDiagramsUtil.IsEmpty(layerPaths))
                        diagramLayerPaths.AddRange(layerPaths);
                }
            }

            if (NetworkDiagramsUtil.IsEmpty(diagramLayerPaths))
                return null;

            // Maps are checked in MappingInternal.Maps order, so when several maps qualify the
            // earliest one wins.
            foreach (var map in NetworkDiagramsUtil.Safe(NetworkDiagramsModule.MappingInternal.Maps))
            {
                if (map.MapType != ArcGIS.Core.CIM.MapType.NetworkDiagram || !IsDisplayed(map))
                    continue;

                if (NetworkDiagramsUtil.FilterLayerPath<DiagramLayer>(map.GetLayersAsFlattenedList()).Intersect(diagramLayerPaths).Any())
                    return map;
            }

            return null;
        }

        /// <summary>
        /// Returns string.Empty, not null, when the path is unknown or empty.
        /// </summary>
        internal string GetDiagramIdentifier(string diagramLayerPath)
        {
            return GetDiagramByLayer(diagramLayerPath)?.DiagramIdentifier ?? string.Empty;
        }

        /// <summary>
        /// An empty path falls back to ActiveDiagram, while a non-empty unknown path gives null.
        /// </summary>
        internal Diagram GetDiagramByLayerPath(string diagramLayerPath)
        {
            if (string.IsNullOrEmpty(diagramLayerPath))
                return ActiveDiagram;

            return GetDiagramByLayer(diagramLayerPath);
        }

        internal string GetNetworkIdentifier(Layer layer)
        {
            if (layer == null)
                return null;

            if (NetworkDiagramsUtil.IsNetworkLayer(layer))
                return GetNetworkIdentifier(layer.URI);

            if (NetworkDiagramsUtil.IsDiagramLayer(layer))
            {
                lock (_managerLock)
                {
                    string diagramIdentifier;
                    if (_diagramLayerDict.TryGetValue(layer.URI, out diagramIdentifier))
                    {
                        // Cutting at the last separator keeps everything before the GUID part; an
                        // identifier without the separator yields null.
                        int index = diagramIdentifier.LastIndexOf('\u0010');
                        return index < 0 ? null : diagramIdentifier.Substring(0, index);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the dictionaries under the lock, then resets the active fields directly instead
        /// of through the setters, so no PropertyChanged fires and no framework state is
        /// recomputed. Clearing _initialized lets Initialize reload. _defaultMapItems,
        /// ProjectIsClosing and IsUpdating keep their values.
        /// </summary>
        internal void Uninitialize()
        {
            lock (_managerLock)
            {
                _networkLayerDict.Clear();
                _diagramLayerDict.Clear();
                _dirtyDiagramLayers.Clear();
                _diagramDict.Clear();
                _activeTemplateDict.Clear();
                _diagramTemplates.Clear();
            }

            _activeNetwork = string.Empty;
            _selectedNetwork = string.Empty;
            _activeDiagramTemplate = string.Empty;
            _activeDiagram = null;
            _activeNetworkLayer = null;
            _activeDiagramLayer = null;
            _activeDiagramLayout = null;
            _initialized = false;
        }

        /// <summary>
        /// Async void, so callers cannot wait for it. The guard flag is set before the first await,
        /// which makes a second call during the load return at once. Every map is scanned, open or
        /// not. Diagrams are registered first, then networks, then the table-of-contents selection
        /// decides the active layers; the last diagram layer found becomes the fallback active
        /// diagram.
        /// </summary>
        internal async void Initialize()
        {
            if (_initialized)
                return;

            _initialized = true;
            IsUpdating = true;

            var diagramLayerPaths = new List<string>();
            var networkLayerPaths = new List<string>();

            foreach (var map in NetworkDiagramsModule.MappingInternal.Maps)
            {
                var layers = map.GetLayersAsFlattenedList();
                diagramLayerPaths.AddRange(NetworkDiagramsUtil.FilterLayerPath<DiagramLayer>(layers));
                networkLayerPaths.AddRange(NetworkDiagramsUtil.FilterNetworkLayerPath(layers));
            }

            // Captured before sorting, so the fallback is the last diagram layer in map-scan
            // order, not the last one in sorted order.
            string lastDiagramPath = NetworkDiagramsUtil.IsEmpty(diagramLayerPaths) ? string.Empty : diagramLayerPaths.Last();

            // Both path lists are sorted with StringSorter before each is sent to the service in a
            // single query.
            diagramLayerPaths.Sort(new StringSorter());
            await AddDiagramsToContext(diagramLayerPaths, false);

            networkLayerPaths.Sort(new StringSorter());
            await AddNetworksToContext(networkLayerPaths);

            // Runs only after both dictionaries are filled, so the selection lookups can resolve
            // identifiers.
            await UpdateSelectedLayer();

            // When the selection produced no active diagram, the last diagram layer seen during
            // the scan supplies one; an empty path leaves ActiveDiagram null.
            if (_activeDiagram == null)
                ActivateDiagram(lastDiagramPath);

            // Clearing ProjectIsClosing here re-enables the event handlers after a project has
            // been closed and reopened.
            IsUpdating = false;
            ProjectIsClosing = false;
        }

        /// <summary>
        /// Copies image and tooltip before switching to the UI thread so the closure does not
        /// depend on later layout changes; with no layout the button keeps its current look.
        /// </summary>
        internal void UpdateDiagramLayoutControl()
        {
            var diagramLayout = ActiveDiagramLayout;
            if (diagramLayout == null)
                return;

            string largeImage = diagramLayout.ImagePath;
            string tooltip = diagramLayout.Tooltip;

            NetworkDiagramsUtil.RunOnUIThread(() =>
            {
                var plugin = FrameworkApplication.GetPlugInWrapper("esri_networkdiagrams_diagramLayoutButton", true);
                if (plugin != null)
                {
                    plugin.LargeImage = largeImage;
                    plugin.Tooltip = tooltip;
                }
            });
        }

        /// <summary>
        /// A historical diagram turns on the historical state and is forced non-dynamic. On the UI
        /// thread the all-layers button mirrors AllLayersMode, and without that mode Dynamic is
        /// forced off (only when the button is found). The dynamic state is enabled only for a
        /// temporary, non-historical diagram in all-layers mode; stored, historical or partial
        /// diagrams get the button unchecked and the state deactivated. With no active diagram
        /// nothing changes.
        /// </summary>
        internal void UpdateEnableDynamicControlAndHistoricalState()
        {
            var diagram = ActiveDiagram;
            if (diagram == null)
                return;

            if (diagram.IsHistorical)
            {
                FrameworkApplication.State.Activate("esri_networkdiagrams_diagramSelectedIsHistoricalState");
                diagram.Dynamic = false;
            }
            else
            {
                FrameworkApplication.State.Deactivate("esri_networkdiagrams_diagramSelectedIsHistoricalState");
            }

            NetworkDiagramsUtil.RunOnUIThread(() =>
            {
                var allLayersPlugin = FrameworkApplication.GetPlugInWrapper("esri_networkdiagrams_enableAllLayersModeButton", true);
                if (allLayersPlugin != null)
                {
                    allLayersPlugin.Checked = diagram.AllLayersMode;
                    if (diagram.AllLayersMode)
                    {
                        FrameworkApplication.State.Activate("esri_networkdiagrams_allLayersModeState");
                    }
                    else
                    {
                        diagram.Dynamic = false;
                        FrameworkApplication.State.Deactivate("esri_networkdiagrams_allLayersModeState");
                    }
                }

                // Example: IsStored false, IsHistorical false, AllLayersMode true skips this block
                // and activates the dynamic state; any one of the three flags flipped takes this
                // branch instead.
                if (diagram.IsStored || diagram.IsHistorical || !diagram.AllLayersMode)
                {
                    NetworkDiagramsUtil.RunOnUIThread(() =>
                    {
                        var dynamicPlugin = FrameworkApplication.GetPlugInWrapper("esri_networkdiagrams_enableDynamicButton", true);
                        if (dynamicPlugin != null)
                        {
                            dynamicPlugin.Checked = false;
                            FrameworkApplication.State.Deactivate("esri_networkdiagrams_enableDynamicDiagramState");
                        }
                    });
                    return;
                }

                FrameworkApplication.State.Activate("esri_networkdiagrams_enableDynamicDiagramState");
            });
        }

        /// <summary>
        /// Only a layer that is present in the active view's map counts; otherwise the diagram
        /// resolves to null and the store state is deactivated. A null layer or no active map
        /// leaves the state untouched.
        /// </summary>
        internal void UpdateStoreState(DiagramLayer diagramLayer)
        {
            if (diagramLayer == null)
                return;

            var activeMapView = NetworkDiagramsModule.MappingInternal.ActiveMapView;
            if (activeMapView?.Map == null)
                return;

            // FindLayer searches nested layers too (second argument true), so a diagram layer
            // inside a group layer still counts as present.
            Diagram diagram = activeMapView.Map.FindLayer(diagramLayer.URI, true) == null ? null : GetDiagramByLayer(diagramLayer.URI);
            UpdateStoreState(diagram);
        }

        /// <summary>
        /// Storing is allowed only when the diagram reports CanStore and is not dynamic; a null
        /// diagram deactivates the state.
        /// </summary>
        internal void UpdateStoreState(Diagram diagram)
        {
            bool canStore = false;
            if (diagram != null)
                canStore = diagram.CanStore && !diagram.Dynamic;

            if (canStore)
            {
                FrameworkApplication.State.Activate("esri_networkdiagrams_enableStoreDiagramState");
                return;
            }

            FrameworkApplication.State.Deactivate("esri_networkdiagrams_enableStoreDiagramState");
        }

        /// <summary>
        /// Leaves at most one of the three workspace states active, chosen from the layer's
        /// WorkspaceFactory. Any other factory switches all three off, and so does a data
        /// connection that is not a network diagram connection. A null layer, no active map or a
        /// layer missing from that map leaves the states unchanged.
        /// </summary>
        internal void UpdateDiagramLayerConnectionState(DiagramLayer diagramLayer)
        {
            if (diagramLayer == null)
                return;

            var activeMapView = NetworkDiagramsModule.MappingInternal.ActiveMapView;
            if (activeMapView?.Map == null)
                return;

            var layer = activeMapView.Map.FindLayer(diagramLayer.URI, true);
            if (layer == null)
                return;

            // The data connection is reached through the internal map member interface, and the
            // as-cast yields null for any other connection type.
            var dataConnection = ((IInternalMapMember)layer).DataConnection as CIMNetworkDiagramDataConnection;
            if (dataConnection == null)
            {
                FrameworkApplication.State.Deactivate("esri_mapping_diagramLayerFileGDBLayerSelectedState");
                FrameworkApplication.State.Deactivate("esri_mapping_diagramLayerMobileGDBLayerSelectedState");
                FrameworkApplication.State.Deactivate("esri_mapping_diagramLayerFeatureServiceLayerSelectedState");
                return;
            }

            bool isFileGDB = dataConnection.WorkspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.FileGDB;
            bool isMobileGDB = dataConnection.WorkspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.SQLite;
            bool isFeatureService = dataConnection.WorkspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.FeatureService;

            if (isFileGDB)
                FrameworkApplication.State.Activate("esri_mapping_diagramLayerFileGDBLayerSelectedState");
            else
                FrameworkApplication.State.Deactivate("esri_mapping_diagramLayerFileGDBLayerSelectedState");

            if (isMobileGDB)
                FrameworkApplication.State.Activate("esri_mapping_diagramLayerMobileGDBLayerSelectedState");
            else
                FrameworkApplication.State.Deactivate("esri_mapping_diagramLayerMobileGDBLayerSelectedState");

            if (isFeatureService)
                FrameworkApplication.State.Activate("esri_mapping_diagramLayerFeatureServiceLayerSelectedState");
            else
                FrameworkApplication.State.Deactivate("esri_mapping_diagramLayerFeatureServiceLayerSelectedState");
        }

        /// <summary>
        /// Returns the layer in a displayed map that shows the active diagram. When
        /// ActiveDiagramLayer belongs to this map it is the only candidate, and the other layers of
        /// the map are not searched. Otherwise the first diagram layer in flattened order whose URI
        /// maps to the same diagram identifier is returned. A null map, an undisplayed map or no
        /// active diagram yields null.
        /// </summary>
        internal DiagramLayer FindActiveDiagramLayerInMap(Map map)
        {
            var activeDiagram = _activeDiagram;
            var activeDiagramLayer = ActiveDiagramLayer;

            if (map == null || !IsDisplayed(map) || activeDiagram == null)
                return null;

            // This uses an exact identifier match, so only layers registered for this very diagram
            // identifier qualify.
            var diagramLayerPaths = GetDiagramLayerPath(activeDiagram.DiagramIdentifier);
            if (NetworkDiagramsUtil.IsEmpty(diagramLayerPaths))
                return null;

            if (activeDiagramLayer != null && string.Compare(activeDiagramLayer.Map.URI, map.URI) == 0)
            {
                if (diagramLayerPaths.Contains(activeDiagramLayer.URI))
                    return activeDiagramLayer;
            }
            else
            {
                foreach (var layer in NetworkDiagramsUtil.FilterLayer<DiagramLayer>(map.GetLayersAsFlattenedList()))
                {
                    if (diagramLayerPaths.Contains(layer.URI))
                        return layer as DiagramLayer;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the layer's network identifier and returns the first network layer with exactly
        /// that identifier in a displayed map, ordered by map and then by flattened layer order;
        /// returns null when none is found.
        /// </summary>
        internal Layer GetParentNetworkLayer(Layer layer)
        {
            string networkIdentifier = GetNetworkIdentifier(layer);
            if (string.IsNullOrWhiteSpace(networkIdentifier))
                return null;

            var networkLayers = NetworkDiagramsUtil.Safe(GetNetworkLayers(networkIdentifier));
            if (NetworkDiagramsUtil.IsEmpty(networkLayers))
                return null;

            return networkLayers.First();
        }

        /// <summary>
        /// A network layer answers with its own URI. A diagram layer answers with the first
        /// registered network layer path whose identifier equals the diagram's network identifier,
        /// in dictionary order and without checking whether its map is displayed. Any other layer
        /// gives null.
        /// </summary>
        public string GetNetworkPathFromActiveLayer(Layer layer)
        {
            if (NetworkDiagramsUtil.IsNetworkLayer(layer))
                return layer.URI;

            if (!NetworkDiagramsUtil.IsDiagramLayer(layer))
                return null;

            var networkLayerPaths = GetNetworkLayerPath(GetParentNetwork(layer.URI), ConnectionFilterType.sameConnectionSameVersion);
            if (NetworkDiagramsUtil.IsEmpty(networkLayerPaths))
                return null;

            return networkLayerPaths.First();
        }

        /// <summary>
        /// Exact match on the identifier value, so only layers of this very diagram are returned.
        /// </summary>
        internal IEnumerable<string> GetDiagramLayerPath(string diagramIdentifier)
        {
            return GetLayerPath(_diagramLayerDict, diagramIdentifier, ConnectionFilterType.sameConnectionSameVersion);
        }

        /// <summary>
        /// The filter is passed through; only anyConnection behaves differently in GetLayerPath.
        /// </summary>
        internal IEnumerable<string> GetNetworkLayerPath(string networkIdentifier, ConnectionFilterType connectionFilter)
        {
            return GetLayerPath(_networkLayerDict, networkIdentifier, connectionFilter);
        }

        /// <summary>
        /// Returns null, not an empty list, when no path is registered for the identifier, which is
        /// why callers wrap the result in Safe; it returns an empty list when paths exist but none
        /// of their maps is displayed.
        /// </summary>
        internal IEnumerable<Layer> GetNetworkLayers(string networkIdentifier)
        {
            var networkLayerPaths = GetNetworkLayerPath(networkIdentifier, ConnectionFilterType.sameConnectionSameVersion);
            if (NetworkDiagramsUtil.IsEmpty(networkLayerPaths))
                return null;

            var networkLayers = new List<Layer>();

            foreach (var map in NetworkDiagramsUtil.Safe(NetworkDiagramsModule.MappingInternal.Maps))
            {
                if (!IsDisplayed(map))
                    continue;

                var layers = map.GetLayersAsFlattenedList();
                if (NetworkDiagramsUtil.IsEmpty(layers))
                    continue;

                foreach (var layer in NetworkDiagramsUtil.FilterNetworkLayer(layers))
                {
                    if (networkLayerPaths.Contains(layer.URI))
                        networkLayers.Add(layer);
                }
            }

            return networkLayers;
        }

        /// <summary>
        /// Lists the names of displayed maps that hold a network layer of the diagram's network
        /// under the given filter. Each map is listed once (break on first hit), and the names are
        /// sorted with StringSorter.
        /// </summary>
        internal List<string> FindNetworkMaps(string diagramLayerPath, ConnectionFilterType connexionFilter)
        {
            var mapNames = new List<string>();

            var networkLayerPaths = GetNetworkLayerPath(GetParentNetwork(diagramLayerPath), connexionFilter);
            if (NetworkDiagramsUtil.IsEmpty(networkLayerPaths))
                return mapNames;

            foreach (var map in NetworkDiagramsUtil.Safe(NetworkDiagramsModule.MappingInternal.Maps))
            {
                if (!IsDisplayed(map))
                    continue;

                foreach (var layerPath in NetworkDiagramsUtil.FilterNetworkLayerPath(map.GetLayersAsFlattenedList()))
                {
                    if (networkLayerPaths.Contains(layerPath))
                    {
                        mapNames.Add(map.Name);
                        break;
                    }
                }
            }

            mapNames.Sort(new StringSorter());
            return mapNames;
        }

        /// <summary>
        /// Lists other displayed maps showing diagrams of the same network. The diagram layer
        /// itself is skipped, yet its own map is still listed when it holds another matching
        /// diagram layer. Names appear once each and are sorted.
        /// </summary>
        internal List<string> FindRelatedDiagramMaps(string diagramLayerPath, ConnectionFilterType connexionFilter)
        {
            var mapNames = new List<string>();

            var diagramLayerPaths = FindDiagramLayerPaths(GetParentNetwork(diagramLayerPath), connexionFilter);
            if (NetworkDiagramsUtil.IsEmpty(diagramLayerPaths))
                return mapNames;

            foreach (var map in NetworkDiagramsUtil.Safe(NetworkDiagramsModule.MappingInternal.Maps))
            {
                if (!IsDisplayed(map))
                    continue;

                foreach (var layerPath in NetworkDiagramsUtil.FilterLayerPath<DiagramLayer>(map.GetLayersAsFlattenedList()))
                {
                    if (layerPath.CompareTo(diagramLayerPath) != 0 && diagramLayerPaths.Contains(layerPath))
                    {
                        mapNames.Add(map.Name);
                        break;
                    }
                }
            }

            mapNames.Sort(new StringSorter());
            return mapNames;
        }

        /// <summary>
        /// Like FindRelatedDiagramMaps, but starts from a network identifier and excludes no layer;
        /// an empty identifier returns an empty list.
        /// </summary>
        internal List<string> FindDiagramMaps(string networkIdentifier, ConnectionFilterType connectionFilter)
        {
            var mapNames = new List<string>();
            if (string.IsNullOrEmpty(networkIdentifier))
                return mapNames;

            var diagramLayerPaths = FindDiagramLayerPaths(networkIdentifier, connectionFilter);
            if (NetworkDiagramsUtil.IsEmpty(diagramLayerPaths))
                return mapNames;

            foreach (var map in NetworkDiagramsUtil.Safe(NetworkDiagramsModule.MappingInternal.Maps))
            {
                if (!IsDisplayed(map))
                    continue;

                foreach (var layerPath in NetworkDiagramsUtil.FilterLayerPath<DiagramLayer>(map.GetLayersAsFlattenedList()))
                {
                    if (diagramLayerPaths.Contains(layerPath))
                    {
                        mapNames.Add(map.Name);
                        break;
                    }
                }
            }

            mapNames.Sort(new StringSorter());
            return mapNames;
        }

        /// <summary>
        /// Returns the displayed diagram layers of a network, optionally keeping only temporary
        /// (not stored), extendable or all-layers-mode diagrams. A layer whose diagram is unknown
        /// is skipped. The result is sorted with LayerSorter.
        /// </summary>
        internal List<Layer> FindDisplayedDiagramLayers(string networkIdentifier, bool temporaryOnly = false, bool extendableOnly = false, bool allLayersModeOnly = false)
        {
            var diagramLayers = new List<Layer>();

            var diagramLayerPaths = FindDiagramLayerPaths(networkIdentifier, ConnectionFilterType.sameConnectionSameVersion);
            if (NetworkDiagramsUtil.IsEmpty(diagramLayerPaths))
                return diagramLayers;

            foreach (var map in NetworkDiagramsUtil.Safe(NetworkDiagramsModule.MappingInternal.Maps))
            {
                if (!IsDisplayed(map))
                    continue;

                foreach (var layer in NetworkDiagramsUtil.FilterLayer<DiagramLayer>(map.GetLayersAsFlattenedList()))
                {
                    if (!diagramLayerPaths.Contains(layer.URI))
                        continue;

                    var diagram = GetDiagramByLayer(layer.URI);
                    if (diagram == null)
                        continue;

                    if (temporaryOnly && diagram.IsStored)
                        continue;

                    if (extendableOnly && !diagram.CanExtend)
                        continue;

                    if (allLayersModeOnly && !diagram.AllLayersMode)
                        continue;

                    diagramLayers.Add(layer);
                }
            }

            diagramLayers.Sort(new LayerSorter());
            return diagramLayers;
        }

        /// <summary>
        /// Matching is by substring of the stored diagram identifier, not equality. anyConnection
        /// returns every registered diagram layer path, provided the identifier is not blank.
        /// sameConnection with "VERSION" in the identifier narrows the search key to the first
        /// split part that contains "URL"; otherwise the whole identifier is used. Example:
        /// "aURLbVERSIONc" splits into "aURLb" and "c", so layers whose identifier contains "aURLb"
        /// match. A new list is returned on each call.
        /// </summary>
        internal List<string> FindDiagramLayerPaths(string networkIdentifier, ConnectionFilterType connectionFilter)
        {
            var diagramLayerPaths = new List<string>();
            if (string.IsNullOrWhiteSpace(networkIdentifier))
                return diagramLayerPaths;

            string identifier = networkIdentifier;
            // string.Contains is ordinal and case-sensitive, so "version" in lower case does not
            // trigger the split; when no part contains "URL" the full identifier stays the key.
            if (connectionFilter == ConnectionFilterType.sameConnection && networkIdentifier.Contains("VERSION"))
            {
                foreach (string part in networkIdentifier.Split(new string[] { "VERSION" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (part.Contains("URL"))
                    {
                        identifier = part;
                        break;
                    }
                }
            }

            lock (_managerLock)
            {
                if (connectionFilter == ConnectionFilterType.anyConnection)
                    diagramLayerPaths = NetworkDiagramsUtil.Safe(_diagramLayerDict.Select(p => p.Key)).ToList();
                else
                    diagramLayerPaths = NetworkDiagramsUtil.Safe(_diagramLayerDict.Where(p => p.Value.Contains(identifier)).Select(p => p.Key)).ToList();
            }

            return diagramLayerPaths;
        }

        /// <summary>
        /// A blank or unknown identifier sets ActiveDiagram to null, which deactivates the
        /// overwrite, extend, append and network-type states.
        /// </summary>
        internal void ChangeActiveDiagram(string diagramIdentifier)
        {
            Diagram diagram = null;

            if (!string.IsNullOrWhiteSpace(diagramIdentifier))
            {
                lock (_managerLock)
                {
                    _diagramDict.TryGetValue(diagramIdentifier, out diagram);
                }
            }

            ActiveDiagram = diagram;
        }

        /// <summary>
        /// Registers diagrams reported as just created in map. An entry is skipped when its GUID,
        /// connection string, name or template is blank, or when its layer path is not found in map
        /// as a diagram layer. An existing Diagram is reused without refreshing its properties, and
        /// an existing layer mapping is kept. Each accepted entry becomes ActiveDiagram, so the
        /// last one in the array wins.
        /// </summary>
        internal void AddNewDiagram(ServiceContracts.DGContextInfo[] dgCtxInfos, Map map)
        {
            if (dgCtxInfos == null)
                return;

            lock (_managerLock)
            {
                foreach (var info in dgCtxInfos)
                {
                    if (string.IsNullOrWhiteSpace(info.diagramGUID) || string.IsNullOrWhiteSpace(info.connectionString) ||
                        string.IsNullOrWhiteSpace(info.name) || string.IsNullOrWhiteSpace(info.templateName))
                        continue;

                    var layer = map?.FindLayer(info.diagramLayerPath, true);
                    if (!NetworkDiagramsUtil.IsDiagramLayer(layer))
                        continue;

                    string networkIdentifier = info.connectionString;
                    string diagramIdentifier = networkIdentifier + "\u0010" + info.diagramGUID;

                    Diagram diagram;
                    if (!_diagramDict.TryGetValue(diagramIdentifier, out diagram))
                    {
                        diagram = new Diagram(info.name, diagramIdentifier, networkIdentifier, info.templateName,
                            (NetworkDiagramAccessType)info.access, (DiagramLayerConsistencyState)info.consistencyState,
                            info.isStored, info.isHistorical, false, info.canStore, info.canExtend, info.hasAllLayers, info.networkType);
                        _diagramDict.Add(diagramIdentifier, diagram);
                    }

                    if (!_diagramLayerDict.ContainsKey(info.diagramLayerPath))
                        _diagramLayerDict.Add(info.diagramLayerPath, diagramIdentifier);

                    diagram.PropagateConsistency();
                    ActiveDiagram = diagram;
                }
            }
        }

        /// <summary>
        /// Returns false for an unknown or empty path.
        /// </summary>
        internal bool IsStored(string diagramLayerPath)
        {
            var diagram = GetDiagramByLayer(diagramLayerPath);
            return diagram != null && diagram.IsStored;
        }

        /// <summary>
        /// Set semantics: marking a path twice or clearing an unmarked path has no further effect.
        /// </summary>
        internal void SetDirty(string diagramLayerPath, bool isDirty)
        {
            lock (_managerLock)
            {
                if (isDirty)
                    _dirtyDiagramLayers.Add(diagramLayerPath);
                else
                    _dirtyDiagramLayers.Remove(diagramLayerPath);
            }
        }

        /// <summary>
        /// Both branches copy to a new array under the lock. true returns every marked path. false
        /// returns registered diagram layer paths that are not marked; a path marked via SetDirty
        /// but never registered appears only in the dirty result.
        /// </summary>
        internal string[] GetDiagramLayerPaths(bool isDirty)
        {
            lock (_managerLock)
            {
                if (isDirty)
                    return _dirtyDiagramLayers.ToArray();

                return NetworkDiagramsUtil.Safe(_diagramLayerDict.Keys.Where(item => !_dirtyDiagramLayers.Contains(item))).ToArray();
            }
        }

        /// <summary>
        /// Requires a non-null ActiveNetworkLayer because its URI is read at once. The query result
        /// is read as a network identifier followed by template names. When that identifier is
        /// non-empty and at least one template follows, the list is refilled and the remembered
        /// template for the network is kept if still offered, otherwise the first template is
        /// chosen. Example: ["N1","T1","T2"] with "T3" remembered yields "T1".
        /// </summary>
        internal async Task RefreshDiagramTemplates()
        {
            var networkLayer = ActiveNetworkLayer;
            var templates = await NetworkDiagramsModule.Current.QueryDiagramTemplatesAsync(networkLayer.URI, Progressor.None);
            // This starting value survives only when the query gives no usable templates; the list
            // is then empty while the previous template stays active.
            string activeTemplate = string.IsNullOrWhiteSpace(_activeDiagramTemplate) ? string.Empty : _activeDiagramTemplate;

            lock (_managerLock)
            {
                _diagramTemplates.Clear();

                if (NetworkDiagramsUtil.IsMultiple(templates))
                {
                    string networkIdentifier = templates[0];
                    if (!string.IsNullOrEmpty(networkIdentifier))
                    {
                        // templates[0] is the identifier, so the template count is the total minus
                        // one.
                        int count = templates.Count() - 1;
                        if (count > 0)
                            _diagramTemplates.AddRange(templates.GetRange(1, count));

                        if (!NetworkDiagramsUtil.IsEmpty(_diagramTemplates))
                        {
                            // On a miss, TryGetValue sets activeTemplate to null, which the next
                            // test turns into the first template.
                            if (_activeTemplateDict.TryGetValue(networkIdentifier, out activeTemplate) && !string.IsNullOrEmpty(activeTemplate) && !_diagramTemplates.Contains(activeTemplate))
                                activeTemplate = string.Empty;

                            if (string.IsNullOrEmpty(activeTemplate))
                                activeTemplate = _diagramTemplates[0];
                        }
                    }
                }
            }

            // Assigned after the lock is released; the setter records the choice for
            // SelectedNetwork and ignores an empty value.
            ActiveDiagramTemplate = activeTemplate;
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Sets the closing flag before clearing, so handlers triggered during teardown return
        /// early. It then publishes a null active network so listeners drop their layer. A null
        /// argument does nothing. It returns a completed task.
        /// </summary>
        private Task OnProjectClosing(ProjectClosingEventArgs obj)
        {
            if (obj == null)
                return Task.CompletedTask;

            ProjectIsClosing = true;

            Uninitialize();

            ActiveNetworkChangedEvent.Publish(null);

            return Task.CompletedTask;
        }

        /// <summary>
        /// If the active network layer or active diagram layer lives in the closing map it is
        /// cleared through its setter, so the dependent states update. The map's layers are then
        /// removed from the dictionaries.
        /// </summary>
        private void OnMapClosing(ArcGISMapClosingEventArgs obj)
        {
            if (ProjectIsClosing)
                return;

            var map = obj?.MapView?.Map;

            if (map == null)
                return;

            // Ordinal comparison of map URIs; a missing active layer maps to "", which cannot
            // equal a real URI.
            if (string.Equals(_activeNetworkLayer?.Map?.URI ?? string.Empty, map.URI))
            {
                ActiveNetworkLayer = null;
                SelectedNetwork = null;
            }

            if (string.Equals(_activeDiagramLayer?.Map?.URI ?? string.Empty, map.URI))
                ActiveDiagramLayer = null;

            OnRemovingLayers(map);
        }

        /// <summary>
        /// Publishes a null active network only when no active map view remains after the close.
        /// </summary>
        private void OnMapClosed(ArcGIS.Desktop.Mapping.Events.MapClosedEventArgs obj)
        {
            if (ProjectIsClosing)
                return;

            if (NetworkDiagramsModule.MappingInternal.ActiveMapView?.Map == null)
            {
                ActiveNetworkChangedEvent.Publish(null);
            }
        }

        /// <summary>
        /// Clears the active network or diagram layer when it is the one removed, then drops the
        /// layer's entries from the dictionaries under the lock. Layers of other kinds are ignored.
        /// </summary>
        private void OnTOCLayerRemoved(LayerEventsArgs obj)
        {
            if (ProjectIsClosing)
                return;

            var layers = obj?.Layers;

            if (layers == null)
                return;

            foreach (Layer l in layers)
            {
                if (NetworkDiagramsUtil.IsNetworkLayer(l))
                {
                    var networkLayer = l as Layer;
                    if (networkLayer != null && _activeNetworkLayer == networkLayer)
                    {
                        ActiveNetworkLayer = null;
                        SelectedNetwork = null;
                    }

                    lock (_managerLock)
                    {
                        // Also removes the mapping for non-active network layers, so later lookups
                        // treat them as unknown.
                        RemoveNetworkLayerFromDictionaries(networkLayer.URI);
                    }
                }
                else if (NetworkDiagramsUtil.IsDiagramLayer(l))
                {
                    var diagramLayer = l as DiagramLayer;
                    if (diagramLayer != null && _activeDiagramLayer == diagramLayer)
                        ActiveDiagramLayer = null;

                    lock (_managerLock)
                    {
                        // Removing a diagram layer can also clear ActiveDiagram when the layer
                        // pointed to the active diagram.
                        RemoveDiagramLayerFromDictionaries(diagramLayer.URI);
                    }
                }
            }
        }

        /// <summary>
        /// Newly added layers are registered and the selection is re-evaluated through
        /// AddLayersToContext.
        /// </summary>
        private void OnTocLayerAdded(LayerEventsArgs obj)
        {
            if (ProjectIsClosing)
                return;

            if (obj?.Layers != null)
                AddLayersToContext(obj.Layers);
        }

        /// <summary>
        /// Registers the incoming view's layers and picks active layers from that view's map rather
        /// than from the table of contents.
        /// </summary>
        private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
        {
            if (ProjectIsClosing)
                return;

            if (obj?.IncomingView != null)
                AddLayersToContext(obj.IncomingView);
        }

        /// <summary>
        /// Async void handler for table-of-contents selection changes; it is skipped while the
        /// project closes or while a batch load would otherwise cause repeated re-evaluation.
        /// </summary>
        private async void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ProjectIsClosing || IsUpdating)
                return;

            await UpdateSelectedLayer();
        }

        /// <summary>
        /// Rebuilds the whole registry. Initialize is async void, so this handler returns before
        /// the reload has finished.
        /// </summary>
        private void OnVersionChanged(DataSourceChangedEventArgs obj)
        {
            if (obj == null)
                return;

            Uninitialize();
            Initialize();
        }

        /// <summary>
        /// Reacts only to connection hints, and only when a diagram layer or network layer is among
        /// the changed members; it publishes a null active network and leaves the dictionaries
        /// unchanged.
        /// </summary>
        private void OnLayerDataConnectionChanged(MapMemberPropertiesChangedEventArgs e)
        {
            if (e == null || e.MapMembers.Count() < 1)
                return;

            if (!e.EventHints.Contains(MapMemberEventHint.Connection))
                return;

            // Select DiagramLayers
            var diagramLayer = e.MapMembers.Where(l => NetworkDiagramsUtil.IsDiagramLayer(l)).FirstOrDefault();

            // Select NetworkLayers
            var networkLayer = e.MapMembers.Where(l => NetworkDiagramsUtil.IsNetworkLayer(l)).FirstOrDefault();

            // Version changed
            if(diagramLayer != null || networkLayer != null)
                ActiveNetworkChangedEvent.Publish(null);
        }

        /// <summary>
        /// Picks the active diagram layer and network layer. A single selected layer wins;
        /// otherwise the first layer of each kind in the chosen map fills the gap and is registered
        /// if unknown. It then assigns both active layers, picks a default layout, sets
        /// SelectedNetwork and publishes the active layer, and finally updates ActiveNetwork. A
        /// single selected feature layer only writes _activeNetwork, without change notification.
        /// </summary>
        private async Task UpdateSelectedLayer(MapView mapview = null)
        {
            // If only one layer is selected, records this layer as a active layer.
            Layer networkLayer = null;
            DiagramLayer diagramLayer = null;

            IEnumerable<Layer> selectedLayers = null;

            Map map = null;

            // Without a view the map comes from the table of contents: the single selected map, or
            // the active view's map when no map is selected. Several selected maps give no map, so
            // no fallback layers are searched.
            if (mapview == null)
            {
                MapTOC tom = NetworkDiagramsModule.MappingInternal.ActiveTOC;
                selectedLayers = tom?.SelectedLayers;

                var selectedMaps = tom?.SelectedMaps;
                if (selectedMaps != null)
                {
                    if (selectedMaps.Count == 1)
                        map = selectedMaps[0];
                    else if (selectedMaps.Count == 0 && NetworkDiagramsModule.MappingInternal.ActiveMapView != null)
                        map = NetworkDiagramsModule.MappingInternal.ActiveMapView.Map;
                }
            }
            else
            {
                map = mapview.Map;
            }

            // Only a single selected layer is used; zero or several selected layers leave both
            // candidates to the map fallback.
            if (selectedLayers != null && selectedLayers.Count() == 1)
            {
                Layer layer = selectedLayers.ElementAt(0);
                if (NetworkDiagramsUtil.IsNetworkLayer(layer))
                    networkLayer = layer;
                else if (NetworkDiagramsUtil.IsDiagramLayer(layer))
                    diagramLayer = layer as DiagramLayer;
                else if (layer is FeatureLayer)
                {
                    // An unknown feature layer is sent to the network query once, and its
                    // identifier is then looked up again; a still-blank result leaves
                    // _activeNetwork unchanged.
                    string networkIdentifier = GetNetworkIdentifier(layer.URI);
                    if (string.IsNullOrWhiteSpace(networkIdentifier))
                    {
                        var layerPaths = new List<string>() { layer.URI };
                        await AddNetworksToContext(layerPaths);

                        //Query networkIdentifier again
                        networkIdentifier = GetNetworkIdentifier(layer.URI);
                    }

                    if(!string.IsNullOrWhiteSpace(networkIdentifier))
                        _activeNetwork = networkIdentifier;
                }

                layer = null;
            }

            // The fallback runs only for a map that exposes the internal layer-container
            // interface; otherwise the candidates stay as the selection left them.
            ILayerContainerInternal layerContainer = map as ILayerContainerInternal;
            if (layerContainer != null)
            {
                if (diagramLayer == null)
                {
                    var layers = layerContainer.GetLayersAsFlattenedList();
                    // The first diagram layer in flattened order is taken, and it is registered
                    // only when no Diagram is known for its URI yet.
                    diagramLayer = layers.FirstOrDefault(layer => NetworkDiagramsUtil.IsDiagramLayer(layer)) as DiagramLayer;

                    if (diagramLayer != null)
                    {
                        // Add the diagram-layer to NetworkDiagramContext (Start)
                        if (GetDiagramByLayer(diagramLayer.URI) == null)
                        {
                            var layerPaths = new List<string>() { diagramLayer.URI };
                            await AddDiagramsToContext(layerPaths);
                        }
                        // Add the diagram-layer to NetworkDiagramContext (End)
                    }
                }

                if (networkLayer == null)
                {
                    var layers = layerContainer.GetLayersAsFlattenedList();
                    // The first network layer in flattened order is taken and registered when its
                    // URI has no identifier yet.
                    networkLayer = layers.FirstOrDefault(layer => NetworkDiagramsUtil.IsNetworkLayer(layer));

                    if (networkLayer != null && string.IsNullOrWhiteSpace(GetNetworkIdentifier(networkLayer.URI)))
                    {
                        var layerPaths = new List<string>() { networkLayer.URI };
                        await AddNetworksToContext(layerPaths);        
                    }
                }
            }

            // The diagram layer is assigned first, so ActiveDiagram is current when later state
            // updates read it; both setters refresh states even when the value is unchanged.
            ActiveDiagramLayer = diagramLayer;
            ActiveNetworkLayer = networkLayer;

            // Both values are captured before SelectedNetwork and ActiveNetwork change, so the
            // final comparison sees the network that was active on entry.
            var diagramLayout = ActiveDiagramLayout;
            var networkIdentifier2 = _activeNetwork;
            // A default layout is chosen only for a connected diagram layer when none is set yet;
            // it is the first entry of the module's DiagramLayouts.
            if (diagramLayer != null && diagramLayer.ConnectionStatus == ConnectionStatus.Connected &&
                diagramLayout == null && !NetworkDiagramsUtil.IsEmpty(NetworkDiagramsModule.Current.DiagramLayouts))
            {
                ActiveDiagramLayout = NetworkDiagramsModule.Current.DiagramLayouts.First().Value;
            }

            // Stays null when neither kind of layer was found. string.Compare("", null) is
            // non-zero, so an empty ActiveNetwork is then replaced by null, while a null one stays
            // null.
            string selectedNetwork = null;

            // TOC Selected Layer
            if (networkLayer != null)
            {
                string networkPath = networkLayer.URI;
                selectedNetwork = GetNetworkIdentifier(networkPath);
                // A network layer drives both SelectedNetwork and the identifier later compared
                // with ActiveNetwork.
                SelectedNetwork = selectedNetwork;

                ActiveNetworkChangedEvent.Publish(networkLayer);
            }
            else if (diagramLayer != null)
            {
                // For a diagram layer SelectedNetwork is cleared, but ActiveNetwork still follows
                // the diagram's network identifier.
                selectedNetwork = GetDiagramByLayer(diagramLayer.URI)?.NetworkIdentifier;
                SelectedNetwork = null;

                ActiveNetworkChangedEvent.Publish(diagramLayer);
            }

            // Deal with _activeNetwork
            if (string.Compare(networkIdentifier2, selectedNetwork) != 0)
                ActiveNetwork = selectedNetwork;
        }

        /// <summary>
        /// For every dynamic diagram that has registered layers and whose network has a layer in
        /// the map where the selection changed, an OverwriteDynamic call is scheduled through a
        /// DelayedInvoker created with 200. Diagrams whose network layer is missing from that map
        /// are skipped. A separate invoker is created for each matching diagram on each event.
        /// </summary>
        private void OnSelectionChanged(MapSelectionChangedEventArgs obj)
        {
            // An empty selection never triggers an overwrite.
            if (obj == null || obj.Map == null || obj.Selection.Count < 1)
                return;

            var networkLayerPaths = NetworkDiagramsUtil.FilterNetworkLayerPath(obj.Map.GetLayersAsFlattenedList());

            if (NetworkDiagramsUtil.IsEmpty(networkLayerPaths))
                return;

            foreach (var kvp in _diagramDict)
            {
                var diagram = kvp.Value;
                if (diagram == null || !diagram.Dynamic || string.IsNullOrWhiteSpace(diagram.NetworkIdentifier))
                    continue;

                // Exact identifier match, so only network layers of the diagram's own connection
                // and version count.
                var tempNlPaths = GetNetworkLayerPath(diagram.NetworkIdentifier, ConnectionFilterType.sameConnectionSameVersion);

                if (NetworkDiagramsUtil.IsEmpty(tempNlPaths) || NetworkDiagramsUtil.IsEmpty(GetDiagramLayerPath(diagram.DiagramIdentifier)))
                    continue;

                var networkLayerPath = networkLayerPaths.FirstOrDefault(s => tempNlPaths.Contains(s));

                if (string.IsNullOrEmpty(networkLayerPath))
                    continue;

                // The matched path is resolved back to a live layer and must still be a network
                // layer.
                var layer = NetworkDiagramsModule.MappingInternal.GetLayer(networkLayerPath);

                if (!NetworkDiagramsUtil.IsNetworkLayer(layer))
                    continue;

                var delayedInvoker = new DelayedInvoker(200);
                delayedInvoker.Invoke(
                    async () => { await NetworkDiagramsModule.OverwriteDynamic(obj.Selection.Count, obj.Map, diagram); }
                    );
            }
        }

        /// <summary>
        /// For service-hint changes, each diagram layer's diagram is re-queried one after another;
        /// the store state is refreshed only for the layers whose name refresh succeeded.
        /// </summary>
        private async void OnMapMemberChanged(MapMemberPropertiesChangedEventArgs e)
        {
            if (e == null)
                return;

            var layers = e.MapMembers.OfType<DiagramLayer>();

            if (e.EventHints.Contains(MapMemberEventHint.Service) && layers != null)
            {
                foreach (var layer in layers)
                {
                    var task = UpdateDiagramName(layer.URI);
                    if (await task)
                        UpdateStoreState(layer);
                }
            }
        }

        /// <summary>
        /// UpdateConsistency re-queries all diagram layers with a consistency check.
        /// LayoutCompleted refreshes every map view of every layer of that diagram.
        /// ConsistencyWasUpdated, which AddDiagramsToContext publishes itself, is ignored, so the
        /// two never loop.
        /// </summary>
        private void OnDiagramChanged(NetworkDiagramChangedEvent.Args obj)
        {
            if (obj == null)
                return;

            switch(obj.DiagramEvent)
            {
                default:
                    break;

                case DiagramEvent.UpdateConsistency:
                    GetDiagramsConsistency();
                    break;

                case DiagramEvent.LayoutCompleted:

                    // A layout event without a diagram identifier ends the handler, since no layer
                    // can be matched.
                    if (obj == null || string.IsNullOrWhiteSpace(obj.DiagramIdentifier))
                        return;

                    var autoZoomLayout = Settings.Default.AutoZoomLayout;

                    // Layers come from the module's lookup for this diagram identifier, and each
                    // path is resolved again because a layer may have been removed since.
                    var diagramLayerPaths = NetworkDiagramsModule.GetDiagramLayerPath(obj.DiagramIdentifier);
                    for(int i = 0; i < diagramLayerPaths.Count(); i++)
                    {
                        var layerPath = diagramLayerPaths.ElementAt(i);
                        var diagramlayer = NetworkDiagramsModule.MappingInternal.GetLayer(layerPath);

                        if (!NetworkDiagramsUtil.IsDiagramLayer(diagramlayer))
                            continue;

                        var diagramLayer = diagramlayer as DiagramLayer;
                        foreach (var mapView in NetworkDiagramsModule.MappingInternal.GetMapViews(diagramlayer.Map))
                        {
                            // Each view gets its own variable, so every deferred refresh targets
                            // its own view.
                            var tempMapView = mapView;

                            // 已经选择的要素在布局后缩放的时候是没有问题的；但是没有选择要素但是有要素被选择过，自动布局后需要缩放会有问题会选中缩放的Diagram。
                            var zoomToLayer = autoZoomLayout && diagramlayer.Map.SelectionCount == 0;
                            // The refresh is started without awaiting, so the handler returns
                            // while views are still zooming or redrawing.
                            NetworkDiagramsUtil.NonAwaitCall(() => RefreshDiagram(diagramLayer, tempMapView, zoomToLayer), null, "OnDiagramChanged");
                        }
                    }

                    break;

                case DiagramEvent.ConsistencyWasUpdated:
                    break;
            }
        }

        /// <summary>
        /// Runs on the queued task thread. With zoomToLayer the view zooms to the diagram layer and
        /// redraws. Without it the view redraws and the current selection is set again with New,
        /// which refreshes the selection display.
        /// </summary>
        private async Task RefreshDiagram(DiagramLayer diagramLayer, MapViewInternal mapView, bool zoomToLayer)
        {                                      
            if (diagramLayer == null || mapView == null)
                return;

            await QueuedTask.Run(() =>
            {
                if (zoomToLayer)
                {
                    // !MapView.ZoomTo(diagramLayer).AsTask().Result => ZoomTo has not completed when the next SelectionCombinationMethod.New call to SetSelection() is executed.
                    mapView.ZoomToLayer(diagramLayer);
                }

                mapView.Redraw(true);

                if (!zoomToLayer)
                {
                    // SetSelection will Redraw when new selection parameters are passed.
                    SelectionSet selectionSet = mapView.Map.GetSelection();
                    mapView.Map.SetSelection(selectionSet, SelectionCombinationMethod.New);
                }
            });
        }

        /// <summary>
        /// anyConnection makes the path lookup return every registered network layer once the
        /// identifier is not blank, so this returns true when any displayed map holds any
        /// registered network layer.
        /// </summary>
        private bool NetworkMapExists(string networkIdentifier)
        {
            if (string.IsNullOrWhiteSpace(networkIdentifier))
                return false;

            var networkLayerPaths = GetNetworkLayerPath(networkIdentifier, ConnectionFilterType.anyConnection);
            if (NetworkDiagramsUtil.IsEmpty(networkLayerPaths))
                return false;

            foreach (var map in NetworkDiagramsUtil.Safe(NetworkDiagramsModule.MappingInternal.Maps))
            {
                if (!IsDisplayed(map))
                    continue;

                var layers = map.GetLayersAsFlattenedList();
                if (NetworkDiagramsUtil.IsEmpty(layers))
                    continue;

                foreach (var layerPath in NetworkDiagramsUtil.FilterNetworkLayerPath(layers))
                {
                    if (networkLayerPaths.Contains(layerPath))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reports whether a displayed map shows a diagram layer of the same connection (substring
        /// match of the sameConnection filter), other than excludePath; a null excludePath is
        /// compared as "".
        /// </summary>
        private bool DiagramMapExists(string networkIdentifier, string excludePath)
        {
            if (string.IsNullOrEmpty(excludePath))
                excludePath = "";

            var diagramLayerPaths = FindDiagramLayerPaths(networkIdentifier, ConnectionFilterType.sameConnection);
            if (NetworkDiagramsUtil.IsEmpty(diagramLayerPaths))
                return false;

            foreach (var map in NetworkDiagramsUtil.Safe(NetworkDiagramsModule.MappingInternal.Maps))
            {
                if (!IsDisplayed(map))
                    continue;

                var layers = map.GetLayersAsFlattenedList();
                if (NetworkDiagramsUtil.IsEmpty(layers))
                    continue;

                foreach (var layerPath in NetworkDiagramsUtil.FilterLayerPath<DiagramLayer>(layers))
                {
                    if (layerPath.CompareTo(excludePath) != 0 && diagramLayerPaths.Contains(layerPath))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for an unknown or empty path.
        /// </summary>
        private string GetParentNetwork(string diagramLayerPath)
        {
            return GetDiagramByLayer(diagramLayerPath)?.NetworkIdentifier;
        }

        /// <summary>
        /// Two-step lookup from layer URI to identifier to Diagram; each missing step yields null.
        /// It takes no lock itself.
        /// </summary>
        private Diagram GetDiagramByLayer(string diagramLayerPath)
        {
            if (string.IsNullOrEmpty(diagramLayerPath))
                return null;

            string diagramIdentifier;
            if (!_diagramLayerDict.TryGetValue(diagramLayerPath, out diagramIdentifier))
                return null;

            return GetDiagramByIdentifier(diagramIdentifier);
        }

        /// <summary>
        /// Returns null for an empty or unknown identifier, or when a null Diagram is stored.
        /// </summary>
        private Diagram GetDiagramByIdentifier(string diagramIdentifier)
        {
            if (string.IsNullOrEmpty(diagramIdentifier))
                return null;

            Diagram diagram;
            if (!_diagramDict.TryGetValue(diagramIdentifier, out diagram))
                return null;

            return diagram;
        }

        /// <summary>
        /// Unlike the Layer overload, this returns string.Empty, not null, when the path is empty
        /// or unknown.
        /// </summary>
        private string GetNetworkIdentifier(string networkLayerPath)
        {
            if (string.IsNullOrEmpty(networkLayerPath))
                return string.Empty;

            string networkIdentifier;
            if (!_networkLayerDict.TryGetValue(networkLayerPath, out networkIdentifier))
                return string.Empty;

            return networkIdentifier;
        }

        /// <summary>
        /// Asks the service for the connection strings of the given layer paths and records each
        /// path once; an existing mapping is never overwritten. Entries with a blank connection or
        /// path are skipped. Cancellation is ignored silently; any other failure is traced and
        /// shown as an error, and the dictionary keeps whatever was added before the failure.
        /// </summary>
        private async Task AddNetworksToContext(List<string> layerPaths)
        {
            if (NetworkDiagramsUtil.IsEmpty(layerPaths))
                return;

            try
            {
                var networkInfos = await NetworkDiagramsModule.Current.QueryNetworkContextAsync(NetworkDiagramsModule.CurrentProjectID, layerPaths, Progressor.None);
                if (NetworkDiagramsUtil.IsEmpty(networkInfos))
                    return;

                lock (_managerLock)
                {
                    foreach (var info in networkInfos)
                    {
                        if (string.IsNullOrWhiteSpace(info.connectionString) || string.IsNullOrWhiteSpace(info.networkLayerPath))
                            continue;

                        string networkIdentifier = info.connectionString;
                        if (!_networkLayerDict.ContainsKey(info.networkLayerPath))
                            _networkLayerDict.Add(info.networkLayerPath, networkIdentifier);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- query network context failed ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- query network context failed ---");
                NetworkDiagramsUtil.DisplayError(ex.Message, Resources.ErrorTitle_QueryNetworkContext, MessageType.Error);
            }
        }

        /// <summary>
        /// Queries the service for the diagrams behind the given layers. It creates missing Diagram
        /// records or refreshes the flags of existing ones (name, template and historical flag are
        /// kept), and maps each path once. New non-all-layers diagrams whose map needs an update
        /// are sent for a consistency check. All touched diagrams are published as
        /// ConsistencyWasUpdated. Entries with a blank GUID, connection, name or template are
        /// skipped.
        /// </summary>
        private async Task AddDiagramsToContext(List<string> layerPaths, bool checkLayersConsistency = false)
        {
            if (NetworkDiagramsUtil.IsEmpty(layerPaths))
                return;

            try
            {
                var contextInfos = await NetworkDiagramsModule.Current.QueryDiagramContextAsync(NetworkDiagramsModule.CurrentProjectID, layerPaths, checkLayersConsistency, Progressor.None);
                if (NetworkDiagramsUtil.IsEmpty(contextInfos))
                    return;

                var updatedDiagrams = new List<Diagram>();
                var inconsistentLayerPaths = new List<string>();

                lock (_managerLock)
                {
                    foreach (var info in contextInfos)
                    {
                        if (string.IsNullOrWhiteSpace(info.diagramGUID) || string.IsNullOrWhiteSpace(info.connectionString) ||
                            string.IsNullOrWhiteSpace(info.name) || string.IsNullOrWhiteSpace(info.templateName))
                            continue;

                        string networkIdentifier = info.connectionString;
                        string diagramIdentifier = networkIdentifier + "\u0010" + info.diagramGUID;

                        Diagram diagram;
                        if (!_diagramDict.TryGetValue(diagramIdentifier, out diagram))
                        {
                            diagram = new Diagram(info.name, diagramIdentifier, networkIdentifier, info.templateName,
                                (NetworkDiagramAccessType)info.access, (DiagramLayerConsistencyState)info.consistencyState,
                                info.isStored, info.isHistorical, false, info.canStore, info.canExtend, info.hasAllLayers, info.networkType);
                            _diagramDict.Add(diagramIdentifier, diagram);

                            // Only newly created diagrams are queued here; refreshed ones are not
                            // re-checked.
                            if (diagram.ConsistencyState == DiagramLayerConsistencyState.MapNeedsUpdate && !diagram.AllLayersMode)
                                inconsistentLayerPaths.Add(info.diagramLayerPath);
                        }
                        else if (diagram != null)
                        {
                            diagram.CanStore = info.canStore;
                            diagram.CanExtend = info.canExtend;
                            diagram.IsStored = info.isStored;
                            diagram.ConsistencyState = (DiagramLayerConsistencyState)info.consistencyState;
                            diagram.Access = (NetworkDiagramAccessType)info.access;
                            diagram.AllLayersMode = info.hasAllLayers;
                            diagram.NetworkType = info.networkType;
                        }

                        // A null Diagram can come from the dictionary itself, so it is skipped
                        // before use.
                        if (diagram == null)
                            continue;

                        updatedDiagrams.Add(diagram);

                        if (!_diagramLayerDict.ContainsKey(info.diagramLayerPath))
                            _diagramLayerDict.Add(info.diagramLayerPath, diagramIdentifier);

                        diagram.PropagateConsistency();
                    }
                }

                if (!NetworkDiagramsUtil.IsEmpty(inconsistentLayerPaths))
                    NetworkDiagramsModule.CheckLayersConsistencyAsync(inconsistentLayerPaths);

                if (!NetworkDiagramsUtil.IsEmpty(updatedDiagrams))
                    NetworkDiagramChangedEvent.Publish(updatedDiagrams, DiagramEvent.ConsistencyWasUpdated);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- query diagram context failed ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- query diagram context failed ---");
                NetworkDiagramsUtil.DisplayError(ex.Message, Resources.ErrorTitle_QueryDiagramContext, MessageType.Error);
            }
        }

        /// <summary>
        /// Collects every diagram layer of every map, reloads them with the consistency check while
        /// IsUpdating is set, then shows a success notification. With no diagram layers it returns
        /// without the notification.
        /// </summary>
        private async void GetDiagramsConsistency()
        {
            var diagramLayerPaths = new List<string>();

            var maps = NetworkDiagramsModule.MappingInternal.Maps;
            if (!NetworkDiagramsUtil.IsEmpty(maps))
            {
                foreach (var map in maps)
                {
                    var layers = map.GetLayersAsFlattenedList();
                    diagramLayerPaths.AddRange(NetworkDiagramsUtil.FilterLayerPath<DiagramLayer>(layers));
                }
            }

            if (NetworkDiagramsUtil.IsEmpty(diagramLayerPaths))
                return;

            IsUpdating = true;
            await AddDiagramsToContext(diagramLayerPaths, true);
            IsUpdating = false;

            FrameworkApplication.AddNotification(new Notification()
            {
                ImageSource = Application.Current.Resources["Success_Toast48"] as ImageSource,
                Title = Resources.ConsistencyCheck,
                Message = Resources.ConsistencyCheckCompleted
            });
        }

        /// <summary>
        /// Refreshes a temporary diagram after its layer's service changed. It returns true only
        /// when the layer maps to a known, not yet stored diagram, the query gives exactly one
        /// complete entry with the same identifier, and that entry now reports the diagram as
        /// stored. Name, consistency, stored flag and access are then copied from it. Query errors
        /// return false after being reported, and cancellation returns false silently.
        /// </summary>
        private async Task<bool> UpdateDiagramName(string layerPath)
        {
            if (string.IsNullOrEmpty(layerPath))
                return false;

            string diagramIdentifier;
            if (!_diagramLayerDict.TryGetValue(layerPath, out diagramIdentifier))
                return false;

            Diagram diagram;
            if (!_diagramDict.TryGetValue(diagramIdentifier, out diagram) || diagram == null)
                return false;

            if (diagram.IsStored)
                return false;

            var layerPaths = new List<string>() { layerPath };

            try
            {
                var contextInfos = await NetworkDiagramsModule.Current.QueryDiagramContextAsync(NetworkDiagramsModule.CurrentProjectID, layerPaths, false, Progressor.None);
                if (!NetworkDiagramsUtil.IsSingle(contextInfos))
                    return false;

                var info = contextInfos[0];
                if (string.IsNullOrWhiteSpace(info.diagramGUID) || string.IsNullOrWhiteSpace(info.connectionString) ||
                    string.IsNullOrWhiteSpace(info.name) || string.IsNullOrWhiteSpace(info.templateName))
                    return false;

                string newIdentifier = info.connectionString + "\u0010" + info.diagramGUID;
                // An identifier change means the layer now points to a different diagram, so this
                // record is not renamed.
                if (string.Compare(diagram.DiagramIdentifier, newIdentifier) != 0)
                    return false;

                if (!info.isStored)
                    return false;

                diagram.Name = info.name;
                diagram.ConsistencyState = (DiagramLayerConsistencyState)info.consistencyState;
                diagram.IsStored = info.isStored;
                diagram.Access = (NetworkDiagramAccessType)info.access;

                return true;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- query diagram context failed ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- query diagram context failed ---");
                NetworkDiagramsUtil.DisplayError(ex.Message, Resources.ErrorTitle_QueryDiagramContext, MessageType.Error);
            }

            return false;
        }

        /// <summary>
        /// A blank path leaves ActiveDiagram as it is, while an unregistered path sets it to null.
        /// </summary>
        private void ActivateDiagram(string diagramLayerPath)
        {
            if (string.IsNullOrWhiteSpace(diagramLayerPath))
                return;

            ActiveDiagram = GetDiagramByLayer(diagramLayerPath);
        }

        /// <summary>
        /// Each of the two states tracks one network type; a null diagram or any other type
        /// deactivates both.
        /// </summary>
        private void UpdateDiagramTypeState()
        {
            var diagram = _activeDiagram;

            if (diagram?.NetworkType == ServiceContracts.esriDiagramNetworkType.esriDiagramUtilityNetwork)
                FrameworkApplication.State.Activate("esri_networkdiagrams_utilityNetworkDiagramState");
            else
                FrameworkApplication.State.Deactivate("esri_networkdiagrams_utilityNetworkDiagramState");

            if (diagram?.NetworkType == ServiceContracts.esriDiagramNetworkType.esriDiagramTraceNetwork)
                FrameworkApplication.State.Activate("esri_networkdiagrams_traceNetworkDiagramState");
            else
                FrameworkApplication.State.Deactivate("esri_networkdiagrams_traceNetworkDiagramState");
        }

        /// <summary>
        /// Append needs an extendable, non-historical diagram. Extend and overwrite need a
        /// temporary diagram, and overwrite also needs a non-dynamic one with a displayed diagram
        /// layer of the same connection. Example: temporary, non-dynamic, extendable,
        /// non-historical, with such a layer shown, turns all three on; once stored, only append
        /// can stay on.
        /// </summary>
        private void UpdateDiagramOverwriteState()
        {
            var diagram = _activeDiagram;
            bool canOverwrite = false;
            bool canExtend = false;
            bool canAppend = false;

            if (diagram != null)
            {
                canAppend = diagram.CanExtend && !diagram.IsHistorical;
                if (!diagram.IsStored)
                {
                    canExtend = diagram.CanExtend;
                    // The empty exclude path lets the active diagram's own layer count as an
                    // existing diagram map.
                    canOverwrite = !diagram.Dynamic && DiagramMapExists(diagram.NetworkIdentifier, "");
                }
            }

            if (canOverwrite)
                FrameworkApplication.State.Activate("esri_networkdiagrams_enableOverwriteDiagramState");
            else
                FrameworkApplication.State.Deactivate("esri_networkdiagrams_enableOverwriteDiagramState");

            if (canExtend)
                FrameworkApplication.State.Activate("esri_networkdiagrams_enableExtendDiagramState");
            else
                FrameworkApplication.State.Deactivate("esri_networkdiagrams_enableExtendDiagramState");

            if (canAppend)
                FrameworkApplication.State.Activate("esri_networkdiagrams_enableAppendToDiagramState");
            else
                FrameworkApplication.State.Deactivate("esri_networkdiagrams_enableAppendToDiagramState");
        }

        /// <summary>
        /// With no active network layer the path is "", the identifier is empty, and the state is
        /// deactivated.
        /// </summary>
        private void UpdatePropagateNetworkToDiagramState()
        {
            string networkLayerPath = _activeNetworkLayer?.URI ?? string.Empty;
            string networkIdentifier = GetNetworkIdentifier(networkLayerPath);

            if (DiagramMapExists(networkIdentifier, ""))
                FrameworkApplication.State.Activate("esri_networkdiagrams_propagateNetworkToDiagramState");
            else
                FrameworkApplication.State.Deactivate("esri_networkdiagrams_propagateNetworkToDiagramState");
        }

        /// <summary>
        /// Diagram-to-diagram needs another displayed diagram layer of the same connection;
        /// diagram-to-network needs any displayed registered network layer, as NetworkMapExists
        /// counts all of them.
        /// </summary>
        private void UpdatePropagateDiagramStates(DiagramLayer diagramLayer)
        {
            string diagramLayerPath = diagramLayer?.URI ?? string.Empty;
            string networkIdentifier = GetParentNetwork(diagramLayerPath);

            if (DiagramMapExists(networkIdentifier, diagramLayerPath))
                FrameworkApplication.State.Activate("esri_networkdiagrams_propagateDiagramToDiagramState");
            else
                FrameworkApplication.State.Deactivate("esri_networkdiagrams_propagateDiagramToDiagramState");

            if (NetworkMapExists(networkIdentifier))
                FrameworkApplication.State.Activate("esri_networkdiagrams_propagateDiagramToNetworkState");
            else
                FrameworkApplication.State.Deactivate("esri_networkdiagrams_propagateDiagramToNetworkState");
        }

        /// <summary>
        /// Drops every diagram and network layer of a closing map from the dictionaries and then
        /// refreshes the propagate-network state. When the map still has more than one view, it
        /// returns without removing anything, so the layers stay registered for the remaining
        /// views.
        /// </summary>
        private void OnRemovingLayers(Map map)
        {
            var layers = map.GetLayersAsFlattenedList();
            var diagramLayerPaths = NetworkDiagramsUtil.FilterLayerPath<DiagramLayer>(layers);
            var networkLayerPaths = NetworkDiagramsUtil.FilterNetworkLayerPath(layers);

            if (NetworkDiagramsUtil.IsEmpty(diagramLayerPaths) && NetworkDiagramsUtil.IsEmpty(networkLayerPaths))
                return;

            if (NetworkDiagramsUtil.IsMultiple(NetworkDiagramsModule.MappingInternal.GetMapViews(map)))
                return;

            lock (_managerLock)
            {
                foreach (var layerPath in diagramLayerPaths)
                    RemoveDiagramLayerFromDictionaries(layerPath);

                foreach (var layerPath in networkLayerPaths)
                    RemoveNetworkLayerFromDictionaries(layerPath);
            }

            UpdatePropagateNetworkToDiagramState();
        }

        /// <summary>
        /// Caller must hold _managerLock. When the layer points to the active diagram,
        /// ActiveDiagram is cleared even if other layers still show that diagram; the Diagram
        /// record stays in _diagramDict. The layer's dirty mark is removed together with its
        /// mapping.
        /// </summary>
        private void RemoveDiagramLayerFromDictionaries(string layerPath)
        {
            if (string.IsNullOrEmpty(layerPath))
                return;

            var activeDiagram = _activeDiagram;
            string diagramIdentifier;
            Diagram diagram;
            if (_diagramLayerDict.TryGetValue(layerPath, out diagramIdentifier) && activeDiagram != null &&
                _diagramDict.TryGetValue(diagramIdentifier, out diagram) && string.Compare(activeDiagram.DiagramIdentifier, diagramIdentifier) == 0)
            {
                ActiveDiagram = null;
            }

            _diagramLayerDict.Remove(layerPath);
            _dirtyDiagramLayers.Remove(layerPath);
        }

        /// <summary>
        /// Caller must hold _managerLock; an empty path or an unregistered path is a no-op.
        /// </summary>
        private void RemoveNetworkLayerFromDictionaries(string layerPath)
        {
            if (string.IsNullOrEmpty(layerPath))
                return;

            if (_networkLayerDict.ContainsKey(layerPath))
                _networkLayerDict.Remove(layerPath);
        }

        /// <summary>
        /// A map counts as displayed only while it has at least one map view; null is never
        /// displayed.
        /// </summary>
        private bool IsDisplayed(Map map)
        {
            if (map == null)
                return false;

            return !NetworkDiagramsUtil.IsEmpty(NetworkDiagramsModule.MappingInternal.GetMapViews(map));
        }

        /// <summary>
        /// Blank identifiers give an empty sequence; anyConnection returns every key in the
        /// dictionary. Both other filters use exact equality here, unlike the substring matching in
        /// FindDiagramLayerPaths, so sameConnection behaves like sameConnectionSameVersion for
        /// these lookups.
        /// </summary>
        private IEnumerable<string> GetLayerPath(Dictionary<string, string> dict, string identifier, ConnectionFilterType connectionFilter)
        {
            if (string.IsNullOrWhiteSpace(identifier))
                return Enumerable.Empty<string>();

            if (connectionFilter == ConnectionFilterType.anyConnection)
                return NetworkDiagramsUtil.Safe(dict.Select(p => p.Key));

            return NetworkDiagramsUtil.Safe(dict.Where(p => p.Value == identifier).Select(p => p.Key));
        }

        /// <summary>
        /// Accepts either a MapView, using all of its map's layers, or a layer sequence; any other
        /// object does nothing. Only layers not yet registered are queried, networks before
        /// diagrams, and the selection is then re-evaluated with the view (or the table of contents
        /// when no view was given). IsUpdating stays set across the awaits.
        /// </summary>
        private async void AddLayersToContext(object obj)
        {
            if (obj == null)
                return;

            MapView mapView = null;
            IEnumerable<Layer> layers = null;

            if (obj is MapView)
            {
                mapView = obj as MapView;
                layers = mapView?.Map?.GetLayersAsFlattenedList();
            }
            else if (obj is IEnumerable<Layer>)
            {
                layers = obj as IEnumerable<Layer>;
            }

            if (layers == null || NetworkDiagramsUtil.IsEmpty(layers))
                return;

            var networkLayerPaths = new List<string>();
            var diagramLayerPaths = new List<string>();

            IsUpdating = true;

            foreach (var layer in layers)
            {
                if (NetworkDiagramsUtil.IsNetworkLayer(layer))
                {
                    // A network layer is queried only when its URI has no identifier yet, which
                    // avoids repeating service calls for known layers.
                    if (string.IsNullOrWhiteSpace(GetNetworkIdentifier(layer.URI)))
                        networkLayerPaths.Add(layer.URI);
                }
                else if (NetworkDiagramsUtil.IsDiagramLayer(layer) && GetDiagramByLayer(layer.URI) == null)
                {
                    diagramLayerPaths.Add(layer.URI);
                }
            }

            if (!NetworkDiagramsUtil.IsEmpty(networkLayerPaths))
                await AddNetworksToContext(networkLayerPaths);

            if (!NetworkDiagramsUtil.IsEmpty(diagramLayerPaths))
                await AddDiagramsToContext(diagramLayerPaths, false);

            // Passing the view makes UpdateSelectedLayer search that view's map instead of the
            // table-of-contents selection.
            await UpdateSelectedLayer(mapView);

            IsUpdating = false;
        }

        /// <summary>
        /// Subscribing creates only the tokens that are still null; unsubscribing releases every
        /// live token and resets it to null. The selection CollectionChanged handler is attached
        /// and detached without a guard, and MapMemberPropertiesChangedEvent carries two separate
        /// subscriptions: one for connection changes and one for service changes.
        /// </summary>
        private void ManageSubscriptionToEvents(bool subscribe)
        {
            if (subscribe)
            {
                if (_onProjectClosingEventsToken == null)
                    _onProjectClosingEventsToken = ProjectClosingEvent.Subscribe(OnProjectClosing, false);

                if (_onMapClosingToken == null)
                    _onMapClosingToken = ArcGISMapClosingEvents.Subscribe(OnMapClosing, false);

                if (_onMapClosedToken == null)
                    _onMapClosedToken = ArcGIS.Desktop.Mapping.Events.MapClosedEvent.Subscribe(OnMapClosed, false);

                if (_onActiveMapViewChangedToken == null)
                    _onActiveMapViewChangedToken = ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);

                ((INotifyCollectionChanged)NetworkDiagramsModule.MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged += SelectedLayersChanged;

                if (_onLayerDataConnectionChangedToken == null)
                    _onLayerDataConnectionChangedToken = MapMemberPropertiesChangedEvent.Subscribe(OnLayerDataConnectionChanged, false);

                if (_onChangedVersionToken == null)
                    _onChangedVersionToken = DataSourceChangedEvent.Subscribe(OnVersionChanged, false);

                if (_onTOCLayerRemovedToken == null)
                    _onTOCLayerRemovedToken = LayersRemovedEvent.Subscribe(OnTOCLayerRemoved, false);

                if (_onTocLayerAddedToken == null)
                    _onTocLayerAddedToken = LayersAddedEvent.Subscribe(OnTocLayerAdded, false);

                if (_onSelectionChangedToken == null)
                    _onSelectionChangedToken = MapSelectionChangedEvent.Subscribe(OnSelectionChanged, false);

                if (_onMapMemberChangedToken == null)
                    _onMapMemberChangedToken = MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberChanged, false);

                if (_onDiagramChangedToken == null)
                    _onDiagramChangedToken = NetworkDiagramChangedEvent.Subscribe(OnDiagramChanged, false);
            }
            else
            {
                if (_onProjectClosingEventsToken != null)
                    ProjectClosingEvent.Unsubscribe(_onProjectClosingEventsToken);
                _onProjectClosingEventsToken = null;

                if (_onMapClosingToken != null)
                    ArcGISMapClosingEvents.Unsubscribe(_onMapClosingToken);
                _onMapClosingToken = null;

                if (_onMapClosedToken != null)
                    ArcGIS.Desktop.Mapping.Events.MapClosedEvent.Unsubscribe(_onMapClosedToken);
                _onMapClosedToken = null;

                if (_onActiveMapViewChangedToken != null)
                    ActiveMapViewChangedEvent.Unsubscribe(_onActiveMapViewChangedToken);
                _onActiveMapViewChangedToken = null;

                ((INotifyCollectionChanged)NetworkDiagramsModule.MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged -= SelectedLayersChanged;

                if (_onLayerDataConnectionChangedToken != null)
                    MapMemberPropertiesChangedEvent.Unsubscribe(_onLayerDataConnectionChangedToken);
                _onLayerDataConnectionChangedToken = null;

                if (_onChangedVersionToken != null)
                    DataSourceChangedEvent.Unsubscribe(_onChangedVersionToken);
                _onChangedVersionToken = null;

                if (_onTOCLayerRemovedToken != null)
                    LayersRemovedEvent.Unsubscribe(_onTOCLayerRemovedToken);
                _onTOCLayerRemovedToken = null;

                if (_onTocLayerAddedToken != null)
                    LayersAddedEvent.Unsubscribe(_onTocLayerAddedToken);
                _onTocLayerAddedToken = null;

                if (_onSelectionChangedToken != null)
                    MapSelectionChangedEvent.Unsubscribe(_onSelectionChangedToken);
                _onSelectionChangedToken = null;

                if (_onMapMemberChangedToken != null)
                    MapMemberPropertiesChangedEvent.Unsubscribe(_onMapMemberChangedToken);
                _onMapMemberChangedToken = null;

                if (_onDiagramChangedToken != null)
                    NetworkDiagramChangedEvent.Unsubscribe(_onDiagramChangedToken);
                _onDiagramChangedToken = null;
            }
        }

        #endregion

    }
}
