/*
 * Holds the state and bindable properties of a pane that shows a link chart, drawn with a yFiles
 * GraphControl, alongside an ArcGIS map view. The link chart is not stored; it is looked up in the
 * current map by LinkChartUri on every read, so counts, readouts and refresh availability always
 * reflect the map at that moment. A set of status flags (initialized, loading, diagram loaded,
 * running layout, closing) feeds derived properties, and their setters raise change notifications
 * for those derived values and re-evaluate whether the graph control accepts input. The
 * constructor builds the commands with predicates over these flags and, outside test mode,
 * subscribes to project, map, edit and link chart events, keeping each subscription token in a
 * field. The finalizer disconnects the commands and calls UnsubscribeTokens.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Properties;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using yWorks.Controls;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using yWorks.Layout;
using IMapMember = ArcGIS.Desktop.Intelligence.Configuration.Interfaces.IMapMember;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal partial class LinkChartMapPaneViewModel : TOCMapPaneProviderPane
    {
        #region Fields

        /// <summary>
        /// yFiles control that renders the diagram; its IsEnabled state is managed by
        /// SetYWorksGraphControlEnabled.
        /// </summary>
        private GraphControl _yWorksGraphControl;

        private ILinkChartOverlayManager _linkChartOverlayManager;

        /// <summary>
        /// Key passed to FindLinkChart to locate the chart in the map, and also the key under which
        /// IsLoading reports this pane's busy state to the module.
        /// </summary>
        private string _linkChartUri;

        private bool _showLinksOnMapEnabled;

        private bool _drawLinkToolEnabled;

        private bool _selectToolEnabled;

        private bool _zoomToolEnabled;

        private bool _analysisToolEnabled;

        /// <summary>
        /// These four flags (initialized, running layout, loading, diagram loaded) are combined by
        /// InitializedButNoDiagram, CanRefreshData and SetYWorksGraphControlEnabled, so they should
        /// be changed through their properties, not directly, to keep the notifications and control
        /// state in step.
        /// </summary>
        private bool _isPaneInitialized;

        private bool _isRunningLayout;

        private bool _isLoading;

        private bool _isDiagramLoaded;

        /// <summary>
        /// The two closing flags make CanLoadFeatureNodes and CanRefreshData return false, stopping
        /// loads and refreshes while the pane or project is shutting down.
        /// </summary>
        private bool _isClosing;

        private bool _isProjectClosing;

        private bool _isLocked;

        private bool _isPaused;

        /// <summary>
        /// Starts with the loading message so the first animation shown says loading before any
        /// other text is set.
        /// </summary>
        private string _animationMessage = LinkChartMapPaneViewRes.MsgLoading;

        private DateTime _dataTimeStamp;

        private bool _areControlsColliding;

        private bool _panToolEnabled = true;

        private bool _firstInitialization = true;

        private bool _isActive;

        /// <summary>
        /// Answers the Is... flag properties by string key; each key is queried separately.
        /// </summary>
        private readonly IFlagManager FlagManager = new FlagManager();

        private ArcGIS.Desktop.Internal.Core.ThreadSafeObservableCollection<LayoutItem> _layouts = new ArcGIS.Desktop.Internal.Core.ThreadSafeObservableCollection<LayoutItem>();

        /// <summary>
        /// The tokens the constructor assigns stay null in test mode because no subscriptions are
        /// made there, so any code that releases them has to tolerate null.
        /// </summary>
        private SubscriptionToken _editCompletedEventToken;

        private SubscriptionToken _mapMemberPropertiesChangedEventToken;

        private SubscriptionToken _layersRemovedEventToken;

        private SubscriptionToken _layersAddedEventToken;

        private SubscriptionToken _standaloneTablesRemovedEventToken;

        private SubscriptionToken _standaloneTablesAddedEventToken;

        private SubscriptionToken _linkChartLoadStartedEventToken;

        private SubscriptionToken _linkChartLoadCompletedEventToken;

        private SubscriptionToken _linkChartSelectionChangedEventToken;

        private SubscriptionToken _linkChartSelectionClearedEventToken;

        private SubscriptionToken _selectionSettingsChangedEventsToken;

        private SubscriptionToken _projectSavingEventToken;

        private SubscriptionToken _rowDeletedSubscriptionToken;

        private SubscriptionToken _eventMapViewInitializedToken;

        private SubscriptionToken _projectClosingEventToken;

        private SubscriptionToken _projectCloseCanceledEventToken;

        private SubscriptionToken _linkChartNodeSetsAddedEventToken;

        private SubscriptionToken _linkChartNodeSetsRemovedEventToken;

        private SubscriptionToken _linkChartLinkSetsAddedEventToken;

        private SubscriptionToken _linkChartLinkSetsRemovedEventToken;

        private SubscriptionToken _linkChartsRemovedEventToken;

        private SubscriptionToken _linkChartPropertiesChangedEventToken;

        private SubscriptionToken _linkChartEntityPropertiesChangedEventToken;

        private SubscriptionToken _linkChartRelationshipPropertiesChangedEventToken;

        private SubscriptionToken _MapClosedEventToken;

        private SubscriptionToken _linkChartFilterGroupsAddedEventToken;

        private SubscriptionToken _linkChartFilterGroupsRemovedEventToken;

        private SubscriptionToken _linkChartFilterGroupPropertiesChangedEventToken;

        private SubscriptionToken _linkChartFiltersAddedEventToken;

        private SubscriptionToken _linkChartFiltersRemovedEventToken;

        private SubscriptionToken _linkChartFilterPropertiesChangedEventToken;

        private SubscriptionToken _mapSelectionChangedEventSubscriptionToken;

        /// <summary>
        /// When this source and its token source exist, CanRefreshOrStopData reports on
        /// cancellation instead of falling back to CanRefreshData.
        /// </summary>
        private CancelableProgressorSource _cancelableProgressorSource;

        internal string CurrentLinkSetUri { get; private set; } = "";

        /// <summary>
        /// Raw Stopwatch ticks captured when the view model is created; elapsed time in seconds is
        /// a tick difference divided by Stopwatch.Frequency.
        /// </summary>
        private long startTimeForLog = Stopwatch.GetTimestamp();
        #region Miscellaneous

        private LayoutItem _currentLayoutItem;

        private LinkChartFilterByLinksViewModel _linkChartFilterByLinksVM;

        private LinkChartAnalysisWindowViewModel _analysisWindowViewModel;

        private string _zoomPercentReadout = string.Empty;

        /// <summary>
        /// -1 is the usual list-control value for no selected entry, so no preset zoom is selected
        /// at start.
        /// </summary>
        private int _selectedZoomIndex = -1;

        /// <summary>
        /// Presets run from 200% down to 5%, formatted with the "P" specifier in the current
        /// culture; for example 0.05 becomes "5.00%" under en-US, while other cultures may change
        /// the separator and the placement of the percent sign.
        /// </summary>
        private readonly ArcGIS.Desktop.Internal.Core.ThreadSafeObservableCollection<string> _defaultZoomStrings = new ArcGIS.Desktop.Internal.Core.ThreadSafeObservableCollection<string>(new List<string>
        {
            (2.0).ToString("P", CultureInfo.CurrentCulture),
            (1.5).ToString("P", CultureInfo.CurrentCulture),
            (1.0).ToString("P", CultureInfo.CurrentCulture),
            (0.9).ToString("P", CultureInfo.CurrentCulture),
            (0.8).ToString("P", CultureInfo.CurrentCulture),
            (0.7).ToString("P", CultureInfo.CurrentCulture),
            (0.6).ToString("P", CultureInfo.CurrentCulture),
            (0.5).ToString("P", CultureInfo.CurrentCulture),
            (0.4).ToString("P", CultureInfo.CurrentCulture),
            (0.3).ToString("P", CultureInfo.CurrentCulture),
            (0.2).ToString("P", CultureInfo.CurrentCulture),
            (0.1).ToString("P", CultureInfo.CurrentCulture),
            (0.05).ToString("P", CultureInfo.CurrentCulture)
        });

        /// <summary>
        /// Debounces work for the filter-by-links option so that quick repeated changes collapse
        /// into one run.
        /// </summary>
        private readonly DebounceDispatcher _linkChartFilterByLinksDebounceDispatcher = new DebounceDispatcher();

        /// <summary>
        /// Cache of edge styles per string key: the normal, selected and highlighted edge styles
        /// plus the label style and its placement parameter, kept together so one lookup gives
        /// every style an edge needs.
        /// </summary>
        private Dictionary<string, (IEdgeStyle edgeStyle, IEdgeStyle edgeStyleSelected, IEdgeStyle edgeStyleHighlighted,
            ILabelStyle labelStyle, ILabelModelParameter labelModelParameter)>
            _currentLinkChartEdgeStyles =
                new Dictionary<string, (IEdgeStyle edgeStyle, IEdgeStyle edgeStyleSelected,
                    IEdgeStyle edgeStyleHighlighted, ILabelStyle labelStyle, ILabelModelParameter labelModelParameter)>();

        private List<IModelItem> BeforeSelection { get; set; } = new List<IModelItem>();

        private LayoutExecutor _layoutExecutor;

        /// <summary>
        /// Separate debouncers for edge removal and edge creation, so bursts of either kind of
        /// change are coalesced independently.
        /// </summary>
        private DebounceDispatcher _debounceEdgeRemovedApplyLayout = new DebounceDispatcher();

        private DebounceDispatcher _edgeCreateDebounceDispatcher = new DebounceDispatcher();

        private bool _rebuildLayouts;

        private bool _resetCancelToken;

        /// <summary>
        /// File extensions for the graph export formats: GraphML, PNG image and XPS document.
        /// </summary>
        private const string extensionGraphML = ".graphml";

        private const string extensionPNG = ".png";

        private const string extensionXPS = ".xps";

        #endregion

        private bool _hasMovedNodesByUser;

        /// <summary>
        /// Maps a string URI to its map member; ConcurrentDictionary permits reads and writes from
        /// several threads without external locks.
        /// </summary>
        private readonly ConcurrentDictionary<string, IMapMember> _dictionaryEntitySourceMapUri2IMapMember =
            new ConcurrentDictionary<string, IMapMember>();


        #endregion

        #region Properties

        /// <summary>
        /// Changing the URI also changes which chart LinkChartMapping finds, so the setter raises a
        /// notification for that property too.
        /// </summary>
        public string LinkChartUri
        {
            get => _linkChartUri;
            set
            {
                SetProperty(ref _linkChartUri, value, nameof(LinkChartUri));
                NotifyPropertyChanged(nameof(LinkChartMapping));
            }
        }

        /// <summary>
        /// Returns null when there is no map view or map; otherwise casts the map to IInternalMap
        /// and searches it by LinkChartUri, so the result can be null if no chart has that URI.
        /// </summary>
        internal ArcGIS.Desktop.Internal.Mapping.LinkChart LinkChartMapping
        {
            get
            {
                var map = MapView?.Map;
                if (map == null)
                    return null;

                return ((IInternalMap)map).FindLinkChart(LinkChartUri);
            }
        }

        /// <summary>
        /// The same looked-up chart, exposed through its internal interface; null under the same
        /// conditions as LinkChartMapping.
        /// </summary>
        internal IInternalLinkChart InternalLinkChart => LinkChartMapping;

        /// <summary>
        /// Counts fall back to 0 when the chart or its collection is missing, so callers can
        /// compare without null checks.
        /// </summary>
        internal int LinkChartEntityCount => LinkChartMapping?.Entities?.Count ?? 0;

        internal int LinkChartRelationshipCount => LinkChartMapping?.Relationships?.Count ?? 0;

        /// <summary>
        /// With filter-by-links on, the readout shows the filtered node count out of the full graph
        /// count; otherwise it shows only the filtered count, which then equals what is drawn.
        /// </summary>
        public string LinkChartNodesReadout =>
            LinkChartFilterByLinksVM?.FilterByLinks == true
                ? string.Format(LinkChartMapPaneViewRes.NodesCountOfTotalFormat, NodeCountFilteredGraph, NodeCountFullGraph)
                : string.Format(LinkChartMapPaneViewRes.NodesCountFormat, NodeCountFilteredGraph);

        public string LinkChartLinksReadout =>
            LinkChartFilterByLinksVM?.FilterByLinks == true
                ? string.Format(LinkChartMapPaneViewRes.LinksCountOfTotalFormat, LinkCountFilteredGraph, LinkCountFullGraph)
                : string.Format(LinkChartMapPaneViewRes.LinksCountFormat, LinkCountFilteredGraph);

        public string AnimationMessage
        {
            get => _animationMessage;
            set => SetProperty(ref _animationMessage, value, nameof(AnimationMessage));
        }

        internal DefaultGraph IntelDefaultGraph { get; set; }

        public string DrawLinks16Image => "DrawLinks16";

        public string SelectionReadout => string.Format(Resource.ReadoutSelectionCountFormat, SelectedNodeCount);

        /// <summary>
        /// Each of these flags is read fresh from FlagManager by its key on every access.
        /// </summary>
        private bool IsLinkChartCreatedLink => FlagManager.IsEnabled("IS_LINK_CHART_CREATED_LINK");

        private bool IsLinkChartDeleteSource => FlagManager.IsEnabled("IS_LINK_CHART_DELETE_SOURCE");

        private bool IsMapMemberDeleteSource => FlagManager.IsEnabled("IS_MAP_MEMBER_DELETE_SOURCE");

        public bool ShowLinksOnMapEnabled
        {
            get => _showLinksOnMapEnabled;
            set => SetProperty(ref _showLinksOnMapEnabled, value, nameof(ShowLinksOnMapEnabled));
        }

        public bool DrawLinkToolEnabled
        {
            get => _drawLinkToolEnabled;
            set => SetProperty(ref _drawLinkToolEnabled, value, nameof(DrawLinkToolEnabled));
        }

        public bool PanToolEnabled
        {
            get => _panToolEnabled;
            set => SetProperty(ref _panToolEnabled, value, nameof(PanToolEnabled));
        }

        public bool SelectToolEnabled
        {
            get => _selectToolEnabled;
            set => SetProperty(ref _selectToolEnabled, value, nameof(SelectToolEnabled));
        }

        public bool ZoomToolEnabled
        {
            get => _zoomToolEnabled;
            set => SetProperty(ref _zoomToolEnabled, value, nameof(ZoomToolEnabled));
        }

        public bool AnalysisToolEnabled
        {
            get => _analysisToolEnabled;
            set => SetProperty(ref _analysisToolEnabled, value, nameof(AnalysisToolEnabled));
        }

        /// <summary>
        /// True only when the pane is initialized, nothing is loaded, loading or being laid out,
        /// and the chart has no entities; a missing chart counts as 0 entities, so it also
        /// qualifies.
        /// </summary>
        public bool InitializedButNoDiagram =>
            IsPaneInitialized && !IsDiagramLoaded && !IsLoading && !IsRunningLayout && LinkChartEntityCount < 1;

        /// <summary>
        /// Skipped in test mode or before the control exists. Enables input only when the pane is
        /// initialized, the diagram is loaded and no load is running, and assigns IsEnabled only
        /// when it actually changes. Each of the three flag setters that feed it calls it.
        /// </summary>
        private void SetYWorksGraphControlEnabled()
        {
            if (FrameworkApplication.TestMode || YWorksGraphControl == null)
                return;

            bool shouldBeEnabled = IsPaneInitialized && IsDiagramLoaded && !IsLoading;
            if (YWorksGraphControl.IsEnabled != shouldBeEnabled)
                YWorksGraphControl.IsEnabled = shouldBeEnabled;
        }

        /// <summary>
        /// Both derived properties and the control's enabled state depend on this flag, so the
        /// setter refreshes all three.
        /// </summary>
        public bool IsPaneInitialized
        {
            get => _isPaneInitialized;
            set
            {
                SetProperty(ref _isPaneInitialized, value, nameof(IsPaneInitialized));
                NotifyPropertyChanged(nameof(InitializedButNoDiagram));
                NotifyPropertyChanged(nameof(HasNoNodesVisibleAndInitialized));
                SetYWorksGraphControlEnabled();
            }
        }

        public bool IsRunningLayout
        {
            get => _isRunningLayout;
            set
            {
                SetProperty(ref _isRunningLayout, value, nameof(IsRunningLayout));
                NotifyPropertyChanged(nameof(InitializedButNoDiagram));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                // The module's busy entry for this URI is updated before SetProperty and on every
                // assignment, even when the value is unchanged.
                LinkChartModule.Instance.SetIsLinkChartBusyDictionary(LinkChartUri, value);
                SetProperty(ref _isLoading, value, nameof(IsLoading));
                NotifyPropertyChanged(nameof(InitializedButNoDiagram));
                NotifyPropertyChanged(nameof(IsLoadingAnimation));
                NotifyPropertyChanged(nameof(HasNoNodesVisibleAndInitialized));
                SetYWorksGraphControlEnabled();
            }
        }

        public bool IsDiagramLoaded
        {
            get => _isDiagramLoaded;
            set
            {
                SetProperty(ref _isDiagramLoaded, value, nameof(IsDiagramLoaded));
                NotifyPropertyChanged(nameof(InitializedButNoDiagram));
                SetYWorksGraphControlEnabled();
            }
        }

        /// <summary>
        /// False when the chart is missing or has no entities, or while the pane, the project or
        /// the view is closing.
        /// </summary>
        private bool CanLoadFeatureNodes
        {
            get
            {
                var linkChart = LinkChartMapping;
                if (linkChart == null)
                    return false;

                return linkChart.Entities.Any() && !_isClosing && !IsClosed && !_isProjectClosing;
            }
        }

        public bool IsLocked
        {
            get => _isLocked;
            set => SetProperty(ref _isLocked, value, nameof(IsLocked));
        }

        public bool IsPaused
        {
            get => _isPaused;
            set => SetProperty(ref _isPaused, value, nameof(IsPaused));
        }

        /// <summary>
        /// The status bar shows data that depends on this timestamp, so setting it also raises the
        /// status bar notifications.
        /// </summary>
        public DateTime DataTimeStamp
        {
            get => _dataTimeStamp;
            set
            {
                SetProperty(ref _dataTimeStamp, value, nameof(DataTimeStamp));
                TriggerNotifyPropertyChangedForStatusBar();
            }
        }

        /// <summary>
        /// "G" formats the timestamp as a short date with long time in the current culture.
        /// </summary>
        public string RefreshTooltipDescription =>
            string.Format(LinkChartMapPaneViewRes.TipDescriptionRefresh, $"{DataTimeStamp:G}");

        public bool AreControlsColliding
        {
            get => _areControlsColliding;
            set => SetProperty(ref _areControlsColliding, value, nameof(AreControlsColliding));
        }

        /// <summary>
        /// While a progressor source with a token source exists, the command stays enabled until
        /// cancellation is requested, so it can be used to stop the run; for example, during a load
        /// it returns true, and once Cancel is requested it returns false. With no token source it
        /// falls back to CanRefreshData.
        /// </summary>
        public bool CanRefreshOrStopData
        {
            get
            {
                var tokenSource = _cancelableProgressorSource?.CancellationTokenSource;
                if (tokenSource != null)
                    return !tokenSource.IsCancellationRequested;

                return CanRefreshData;
            }
        }

        /// <summary>
        /// Closing checks come first, then busy and lock states; only then does the chart need at
        /// least one entity, and a missing chart yields false.
        /// </summary>
        public bool CanRefreshData
        {
            get
            {
                if (_isProjectClosing || _isClosing || IsClosed)
                    return false;

                if (!IsPaneInitialized || IsLoading || IsRunningLayout || IsBusy || IsLocked)
                    return false;

                return LinkChartMapping?.Entities?.Any() == true;
            }
        }

        private bool IsCanceled { get; set; }

        public RelayCommand ZoomSelectionCommand { get; private set; }

        public RelayCommand RefreshDataCommand { get; private set; }

        public RelayCommand ShowPropertiesNodeSetTabCommand { get; private set; }

        public RelayCommand ZoomPercentCommand { get; private set; }

        #endregion

        #region Constructor, Destructor

        public LinkChartMapPaneViewModel(CIMView view)
            : base(view)
        {
            _dockUnderMapView = false;

            // Zooming to the selection needs a loaded diagram, no load in progress and at least
            // one selected node.
            this.ZoomSelectionCommand = new RelayCommand(OnZoomToSelectionCommand,
                () => IsDiagramLoaded && !IsLoading && GraphHasNodeSelection);

            // The same command serves refresh and stop, so its enablement follows
            // CanRefreshOrStopData rather than CanRefreshData.
            this.RefreshDataCommand = new RelayCommand(OnRefreshDataCommand, () => CanRefreshOrStopData);

            // Always enabled; the predicate returns true unconditionally.
            this.ShowPropertiesNodeSetTabCommand =
                new RelayCommand(OnShowPropertiesNodeSetTabCommand, () => true);

            // Zooming by percent needs a loaded diagram, a state in which refresh would be
            // allowed, and visible nodes.
            this.ZoomPercentCommand = new RelayCommand(OnZoomPercentCommand,
                () => IsDiagramLoaded && CanRefreshData && HasNodesVisible);

            // In test mode none of these subscriptions are made, so the handlers never run there
            // and the token fields stay null.
            if (!FrameworkApplication.TestMode)
            {
                _editCompletedEventToken = EditCompletedEvent.Subscribe(OnEditCompletedEvent);

                _mapMemberPropertiesChangedEventToken = MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChangedEvent);

                _layersRemovedEventToken = LayersRemovedEvent.Subscribe(OnLayersRemovedEvent);
                _layersAddedEventToken = LayersAddedEvent.Subscribe(OnLayersAddedEvent);

                _standaloneTablesRemovedEventToken = StandaloneTablesRemovedEvent.Subscribe(OnStandaloneTablesRemovedEvent);
                _standaloneTablesAddedEventToken = StandaloneTablesAddedEvent.Subscribe(OnStandaloneTablesAddedEvent);

                _linkChartLoadStartedEventToken =
                    LinkChartLoadStartedEvent.Subscribe(OnLinkChartLoadStartedEvent);
                _linkChartLoadCompletedEventToken = LinkChartLoadCompletedEvent.Subscribe(OnLinkChartLoadCompletedEvent);

                _linkChartSelectionChangedEventToken =
                    LinkChartSelectionChangedEvent.Subscribe(OnLinkChartSelectionChangedEvent);
                _linkChartSelectionClearedEventToken =
                    LinkChartSelectionClearedEvent.Subscribe(OnLinkChartSelectionClearedEvent);

                _selectionSettingsChangedEventsToken = SelectionSettingsChangedEvents.Subscribe(OnSelectionSettingsChanged);

                _projectClosingEventToken = ProjectClosingEvent.Subscribe(OnProjectClosingEvent);

                _projectCloseCanceledEventToken = ProjectCloseCanceledEvent.Subscribe(OnProjectCloseCanceledEvent);

                _projectSavingEventToken = ProjectSavingEvent.Subscribe(OnProjectSavingEvent);

                _linkChartNodeSetsAddedEventToken = LinkChartEntitiesAddedEvent.Subscribe(OnLinkChartEntitiesAddedEvent);
                
                _linkChartNodeSetsRemovedEventToken =
                    LinkChartEntitiesRemovedEvent.Subscribe(OnLinkChartEntitiesRemovedEvent);

                _linkChartLinkSetsAddedEventToken = LinkChartRelationshipsAddedEvent.Subscribe(OnLinkChartRelationshipsAddedEvent);
                
                _linkChartLinkSetsRemovedEventToken =
                    LinkChartRelationshipsRemovedEvent.Subscribe(OnLinkChartRelationshipsRemovedEvent);

                _linkChartsRemovedEventToken = LinkChartsRemovedEvent.Subscribe(OnLinkChartsRemovedEvent);

                _linkChartPropertiesChangedEventToken = LinkChartPropertiesChangedEvent.Subscribe(OnLinkChartPropertiesChangedEvent);
                
                _linkChartEntityPropertiesChangedEventToken = LinkChartEntityPropertiesChangedEvent.Subscribe(OnLinkChartEntityPropertiesChangedEvent);
                _linkChartRelationshipPropertiesChangedEventToken = LinkChartRelationshipPropertiesChangedEvent.Subscribe(OnLinkChartRelationshipPropertiesChangedEvent);

                _linkChartFilterGroupsAddedEventToken =
                    LinkChartFilterGroupsAddedEvent.Subscribe(OnLinkChartFilterGroupsAddedEvent);
                _linkChartFilterGroupsRemovedEventToken =
                    LinkChartFilterGroupsRemovedEvent.Subscribe(OnLinkChartFilterGroupsRemovedEvent);
                _linkChartFilterGroupPropertiesChangedEventToken =
                    LinkChartFilterGroupPropertiesChangedEvent.Subscribe(OnLinkChartFilterGroupPropertiesChangedEvent);

                _linkChartFiltersAddedEventToken =
                        LinkChartFiltersAddedEvent.Subscribe(OnLinkChartFiltersAddedEvent);
                _linkChartFiltersRemovedEventToken =
                    LinkChartFiltersRemovedEvent.Subscribe(OnLinkChartFiltersRemovedEvent);
                _linkChartFilterPropertiesChangedEventToken =
                    LinkChartFilterPropertiesChangedEvent.Subscribe(OnLinkChartFilterPropertiesChangedEvent);

                _MapClosedEventToken = MapClosedEvent.Subscribe(OnMapClosedEvent);
            }
           
            // Sits outside the test-mode guard, so the map selection hook is attached in every
            // mode.
            HookMapSelectionChangedEvent(true);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Runs when the garbage collector finalizes the object: each command is disconnected and
        /// cleared, then the remaining event tokens are released through UnsubscribeTokens.
        /// </summary>
        ~LinkChartMapPaneViewModel()
        {
            ZoomSelectionCommand?.Disconnect();
            ZoomSelectionCommand = null;

            RefreshDataCommand?.Disconnect();
            RefreshDataCommand = null;

            ShowPropertiesNodeSetTabCommand?.Disconnect();
            ShowPropertiesNodeSetTabCommand = null;

            ZoomPercentCommand?.Disconnect();
            ZoomPercentCommand = null;

            UnsubscribeTokens();
        }

        #endregion
    }
}
