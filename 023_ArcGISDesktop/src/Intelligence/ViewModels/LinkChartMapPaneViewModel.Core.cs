using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using yWorks.Controls;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    /// <summary>
    /// The pane's own core: the two graphs and the control that shows them, the loading entry
    /// point, the progressor source that every load and layout shares, and the handlers that the
    /// constructor and the other pieces subscribe.
    /// </summary>
    internal partial class LinkChartMapPaneViewModel
    {
        #region Graphs and control

        /// <summary>
        /// Every node and link of the chart; the control shows it through <see cref="FilteredGraph"/>.
        /// </summary>
        internal IGraph FullGraph { get; } = new DefaultGraph();

        /// <summary>
        /// The nodes that the link filter lets through; set when yFiles is initialized.
        /// </summary>
        internal FilteredGraphWrapper FilteredGraph { get; private set; }

        internal GraphControl YWorksGraphControl
        {
            get => _yWorksGraphControl;
            set => SetProperty(ref _yWorksGraphControl, value, nameof(YWorksGraphControl));
        }

        internal int NodeCountFullGraph => FullGraph?.Nodes.Count ?? 0;

        public bool HasNodesVisible => NodeCountFilteredGraph > 0;

        internal bool HasNodesVisibleOrHidden => NodeCountFullGraph > 0;

        public bool HasNoNodesVisibleAndInitialized => IsPaneInitialized && !IsLoading && !HasNodesVisible;

        public bool IsLoadingAnimation => IsLoading || IsRunningLayout;

        /// <summary>
        /// The layouts that the chart can be laid out with.
        /// </summary>
        public ArcGIS.Desktop.Internal.Core.ThreadSafeObservableCollection<LayoutItem> Layouts => _layouts;

        internal LayoutItem CurrentLayoutItem
        {
            get => _currentLayoutItem;
            set
            {
                if (SetProperty(ref _currentLayoutItem, value, nameof(CurrentLayoutItem)))
                    ApplyLayoutFromSetter();
            }
        }

        internal LinkChartFilterByLinksViewModel LinkChartFilterByLinksVM
        {
            get => _linkChartFilterByLinksVM;
            set => SetProperty(ref _linkChartFilterByLinksVM, value, nameof(LinkChartFilterByLinksVM));
        }

        public LinkChartAnalysisWindowViewModel AnalysisWindowViewModel
        {
            get => _analysisWindowViewModel;
            set => SetProperty(ref _analysisWindowViewModel, value, nameof(AnalysisWindowViewModel));
        }

        /// <summary>
        /// Makes the graph control when the view has not given one; the test mode has no control.
        /// </summary>
        private Task InitYWorksGraphControlAndSwatchControl()
        {
            if (!FrameworkApplication.TestMode && YWorksGraphControl == null)
                YWorksGraphControl = new GraphControl();
            return Task.CompletedTask;
        }

        #endregion

        #region Status bar

        internal void TriggerNotifyPropertyChangedForStatusBar()
        {
            NotifyPropertyChanged(nameof(LinkChartNodesReadout));
            NotifyPropertyChanged(nameof(LinkChartLinksReadout));
            NotifyPropertyChanged(nameof(SelectionReadout));
            NotifyPropertyChanged(nameof(RefreshTooltipDescription));
            NotifyPropertyChanged(nameof(HasNodesVisible));
            NotifyPropertyChanged(nameof(HasNoNodesVisibleAndInitialized));
        }

        #endregion

        #region Loading

        /// <summary>
        /// Loads the chart's nodes and links into the graph. The load completed event, which the
        /// loading always publishes, lays the graph out and draws the links on the map.
        /// </summary>
        /// <param name="resetGraphView">True to lay every node out anew; false keeps the nodes
        /// where they stand.</param>
        /// <param name="fitViewToContent">True to fit the view to the graph once it is loaded.</param>
        internal async Task LoadDiagramData(bool resetGraphView, bool fitViewToContent)
        {
            if (!CanLoadFeatureNodes)
                return;

            ResetCancelableProgressorSource();
            LinkChartService.PublishLinkChartLoadStartedEvent(LinkChartUri);
            await LoadDiagramDataImpl(setFixed: !resetGraphView);

            if (fitViewToContent && !FrameworkApplication.TestMode)
                FitGraphBounds();
        }

        internal void CancelLoading()
        {
            var tokenSource = _cancelableProgressorSource?.CancellationTokenSource;
            if (tokenSource != null && !tokenSource.IsCancellationRequested)
                tokenSource.Cancel();
        }

        /// <summary>
        /// A new progressor source for the next load or layout, whose token cancels it.
        /// </summary>
        private void ResetCancelableProgressorSource()
        {
            _cancelableProgressorSource = new CancelableProgressorSource();
            NotifyPropertyChanged(nameof(CanRefreshOrStopData));
        }

        private void NullCancelableProgressorSource()
        {
            _cancelableProgressorSource = null;
            NotifyPropertyChanged(nameof(CanRefreshOrStopData));
        }

        private void OnLinkChartLoadStartedEvent(LinkChartLoadEventArgs args)
        {
            if (!IsSameLinkChart(args?.LinkChartUri))
                return;

            AnimationMessage = LinkChartMapPaneViewRes.MsgLoading;
            IsLoading = true;
        }

        /// <summary>
        /// Ends a load: the progressor source goes and the status bar and commands are refreshed.
        /// </summary>
        private void CleanupAfterLinkChartLoadedEvent()
        {
            NullCancelableProgressorSource();
            TriggerNotifyPropertyChangedForStatusBar();
            UpdateLinkChartSelectionState();
        }

        #endregion

        #region Links on the map

        internal Task UpdateShowLinksOnMapAsync()
        {
            var links = LinkChartService.GetLinks(LinkChartMapping, FilteredGraph, GraphSelection);
            return LinkChartService.UpdateShowLinksOnMap(MapURI, _linkChartOverlayManager, ShowLinksOnMapEnabled, links);
        }

        #endregion

        #region Map selection

        private void HookMapSelectionChangedEvent(bool hook)
        {
            if (_mapSelectionChangedEventSubscriptionToken != null)
            {
                MapSelectionChangedEvent.Unsubscribe(_mapSelectionChangedEventSubscriptionToken);
                _mapSelectionChangedEventSubscriptionToken = null;
            }

            if (hook && !FrameworkApplication.TestMode)
                _mapSelectionChangedEventSubscriptionToken = MapSelectionChangedEvent.Subscribe(OnMapSelectionChangedEvent);
        }

        /// <summary>
        /// Brings the map's selection into the chart after a load, when the map has one.
        /// </summary>
        private Task CheckForMapSelectionAsync()
        {
            if (MapView?.Map == null || !HasNodesVisibleOrHidden)
                return Task.CompletedTask;

            return SyncMapSelectedOIDsWithLinkChartAsync();
        }

        #endregion

        #region Commands

        private void OnRefreshDataCommand()
        {
            // While a load or layout runs the command stops it; otherwise it loads the chart again.
            if (_cancelableProgressorSource != null)
            {
                CancelLoading();
                return;
            }

            DataTimeStamp = System.DateTime.Now;
            ProHelper.NonAwaitCall(LoadDiagramData(false, false));
        }

        private void OnShowPropertiesNodeSetTabCommand()
        {
            var linkChart = LinkChartMapping;
            if (linkChart == null || FrameworkApplication.IsBusy)
                return;

            if (!linkChart.Map.HasFeatureLayerOrStandaloneTableWithOids())
                return;

            Internal.Framework.DialogManager.ShowDialog(new CreateNodeSetViewModel(linkChart));
        }

        #endregion

        #region Project and map closing

        /// <summary>
        /// A closing project stops any load, so that nothing works on a map that is being torn down.
        /// </summary>
        private Task OnProjectClosingEvent(ProjectClosingEventArgs args)
        {
            if (args.Cancel)
                return Task.CompletedTask;

            _isProjectClosing = true;
            CancelLoading();
            return Task.CompletedTask;
        }

        private void OnProjectCloseCanceledEvent(ProjectEventArgs args)
        {
            _isProjectClosing = false;
        }

        /// <summary>
        /// Closes this pane when the map it shows has no map pane left open.
        /// </summary>
        private Task OnMapPaneClosed_ClosePaneIfAllMapPanesAreClosedAsync(string mapUri, MapClosedEventArgs args)
        {
            if (string.IsNullOrEmpty(mapUri) || _isClosing || IsClosed)
                return Task.CompletedTask;

            bool anyMapPaneOpen = FrameworkApplication.Panes.OfType<IMapPane>()
                .Any(p => string.Equals(p.MapView?.Map?.URI, mapUri, System.StringComparison.OrdinalIgnoreCase));
            if (!anyMapPaneOpen)
            {
                CancelLoading();
                Close();
            }
            return Task.CompletedTask;
        }

        #endregion
    }
}
