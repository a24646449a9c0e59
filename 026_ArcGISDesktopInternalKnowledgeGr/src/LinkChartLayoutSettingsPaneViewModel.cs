/*
 * Keeps a dock pane in step with the active application pane and, when that pane shows a link
 * chart, presents the chart's current layout algorithm as a caption plus an editable settings
 * object for binding. Pane activation, map view start-up, project closing and cancel events all
 * route into ProcessPaneForUpdate or SetAssociatedPaneAsync. These run SetupFromCurrentPane on the
 * queued worker thread, which either saves the knowledge graph connection and calls PrepareView or
 * falls back to the offline state. If the link chart is not loaded yet, the view waits for
 * LinkChartReadyEvent and prepares itself when a chart with the saved URI arrives. IsOffline,
 * CanAccessPortal and IsServerCompatible together decide IsPaneBlocked and PaneBlockedMessage, and
 * event handlers stay subscribed from construction until the pane is hidden, then again once it is
 * shown.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using KnowledgeLinkChartLayoutAlgorithm = ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class LinkChartLayoutSettingsPaneViewModel : DockPane
    {
        /// <summary>
        /// Guards InitializeEvents so that a repeated subscribe call does not register the handlers
        /// twice, and a repeated unsubscribe call does nothing.
        /// </summary>
        private bool _eventsSubscribed = false;
        /// <summary>
        /// Compared by reference to skip work for a pane that is already associated; null means no
        /// pane, which lets OnMapViewInitializedEvent adopt the active link chart pane.
        /// </summary>
        private Pane _currentPane = null;
        private LinkChart _currentLinkChart = null;
        private bool _isInitializing = false;
        /// <summary>
        /// These four values are saved from the knowledge graph layer in SetupForLinkChartPane;
        /// _linkChartURI is matched in LinkChartReady and _linkChartMapURI in
        /// LinkChartLayoutChanged, the latter being empty when the layer has no map.
        /// </summary>
        private CIMWorkspaceConnection _workspaceConnection = null;
        private string _linkChartURI = null;
        private string _linkChartMapURI = null;
        private string _serviceURI = null;
        private bool _hasNoSettings = false;
        private LayoutSettings _currentLayoutSettings = null;
        private string _currentLayoutAlgorithmCaption = null;
        private bool _showOrganicLayoutSettings = false;
        private bool _showChronologicalLayoutSettings = false;
        /// <summary>
        /// Starts true, so until a link chart pane is set up the pane is blocked and
        /// PaneBlockedMessage shows the no-link-chart text.
        /// </summary>
        private bool _isOffline = true;
        /// <summary>
        /// The three commands are created lazily on first access of their properties and reused
        /// afterwards.
        /// </summary>
        private RelayCommand _resetLayoutToDefaultsCommand = null;
        private RelayCommand _resetLayoutToFormerValuesCommand = null;
        private RelayCommand _applyLayoutCommand = null;
        /// <summary>
        /// Both start false, so even after IsOffline is cleared the pane stays blocked until portal
        /// access and server compatibility have been established.
        /// </summary>
        private bool _isServerCompatible = false;
        private bool _canAccessPortal = false;

        /// <summary>
        /// Subscribes at once, so events arrive before the first OnShow; the subscription guard
        /// then makes the OnShow call a no-op.
        /// </summary>
        public LinkChartLayoutSettingsPaneViewModel()
        {
            Caption = Resources.Lsp_DefaultPaneCaption;
            HasHelp = false;
            InitializeEvents(true);
        }

        /// <summary>
        /// No equality check is made, so every set raises all three notifications; IsPaneBlocked
        /// and PaneBlockedMessage are computed from this flag and need refreshing with it.
        /// </summary>
        public bool IsOffline
        {
            get { return _isOffline; }
            set
            {
                _isOffline = value;
                NotifyPropertyChanged("IsOffline");
                NotifyPropertyChanged("IsPaneBlocked");
                NotifyPropertyChanged("PaneBlockedMessage");
            }
        }

        public bool IsInitializing
        {
            get { return _isInitializing; }
            set
            {
                _isInitializing = value;
                NotifyPropertyChanged("IsInitializing");
            }
        }

        public CIMWorkspaceConnection WorkspaceConnection { get { return _workspaceConnection; } }

        public bool HasNoSettings
        {
            get { return _hasNoSettings; }
            set
            {
                _hasNoSettings = value;
                NotifyPropertyChanged("HasNoSettings");
            }
        }

        /// <summary>
        /// The view model owns the settings object: the previous one is disposed before the new one
        /// is stored. The two Show flags then follow the runtime type, so assigning null turns both
        /// off.
        /// </summary>
        public LayoutSettings CurrentLayoutSettings
        {
            get { return _currentLayoutSettings; }
            set
            {
                _currentLayoutSettings?.Dispose();
                _currentLayoutSettings = value;
                NotifyPropertyChanged("CurrentLayoutSettings");
                ShowOrganicLayoutSettings = _currentLayoutSettings is OrganicLayoutSettings;
                ShowChronologicalLayoutSettings = _currentLayoutSettings is ChronologicalLayoutSettings;
            }
        }

        public string CurrentLayoutAlgorithmCaption
        {
            get { return _currentLayoutAlgorithmCaption; }
            set
            {
                _currentLayoutAlgorithmCaption = value;
                NotifyPropertyChanged("CurrentLayoutAlgorithmCaption");
            }
        }

        public bool ShowOrganicLayoutSettings
        {
            get { return _showOrganicLayoutSettings; }
            set
            {
                _showOrganicLayoutSettings = value;
                NotifyPropertyChanged("ShowOrganicLayoutSettings");
            }
        }

        public bool ShowChronologicalLayoutSettings
        {
            get { return _showChronologicalLayoutSettings; }
            set
            {
                _showChronologicalLayoutSettings = value;
                NotifyPropertyChanged("ShowChronologicalLayoutSettings");
            }
        }

        /// <summary>
        /// _currentPane is assigned before the await, so a second call for the same pane made while
        /// setup is still running returns early. Setup runs through QueuedTask because
        /// SetupFromCurrentPane throws when called on the wrong thread.
        /// </summary>
        public async Task SetAssociatedPaneAsync(Pane pane)
        {
            if (_currentPane != pane)
            {
                _currentPane = pane;
                await QueuedTask.Run(SetupFromCurrentPane);
            }
        }

        /// <summary>
        /// Can-execute always returns true, so the command stays enabled with no settings, in which
        /// case executing it does nothing; passing true to ResetSettings selects the default
        /// values.
        /// </summary>
        public ICommand ResetLayoutToDefaultsCommand
        {
            get
            {
                if (_resetLayoutToDefaultsCommand == null)
                {
                    _resetLayoutToDefaultsCommand = new RelayCommand(() =>
                    {
                        if (_currentLayoutSettings != null)
                        {
                            _currentLayoutSettings.ResetSettings(true);
                        }
                    }, () =>
                    {
                        return true;
                    }, true, true);
                }
                return _resetLayoutToDefaultsCommand;
            }
        }

        /// <summary>
        /// Passing false to ResetSettings restores the former values; unlike the defaults command,
        /// this one is disabled while no settings object exists.
        /// </summary>
        public ICommand ResetLayoutToFormerValuesCommand
        {
            get
            {
                if (_resetLayoutToFormerValuesCommand == null)
                {
                    _resetLayoutToFormerValuesCommand = new RelayCommand(() =>
                    {
                        if (_currentLayoutSettings != null)
                        {
                            _currentLayoutSettings.ResetSettings(false);
                        }
                    }, () =>
                    {
                        return _currentLayoutSettings != null;
                    }, true, true);
                }
                return _resetLayoutToFormerValuesCommand;
            }
        }

        /// <summary>
        /// Enabled only while a settings object exists; execution hands the current values to that
        /// object's ApplySettings.
        /// </summary>
        public ICommand ApplyLayoutCommand
        {
            get
            {
                if (_applyLayoutCommand == null)
                {
                    _applyLayoutCommand = new RelayCommand(() =>
                    {
                        if (_currentLayoutSettings != null)
                        {
                            _currentLayoutSettings.ApplySettings();
                        }
                    }, () =>
                    {
                        return _currentLayoutSettings != null;
                    }, true, true);
                }
                return _applyLayoutCommand;
            }
        }

        /// <summary>
        /// Maps the active layout algorithm to a caption and, for organic and chronological
        /// algorithms only, a new settings object; it requires _currentLinkChart to be non-null.
        /// For example, OrganicCommunity yields the organic caption and OrganicLayoutSettings built
        /// with false, while GeographicOrganicStandard uses the same class with true and the
        /// geographic caption. Grid, hierarchical, radial and tree algorithms yield no settings,
        /// and an unlisted algorithm keeps the grid caption with no settings.
        /// </summary>
        private void PrepareView()
        {
            string layoutAlgorithmCaption = Resources.Lsp_GridLayoutCaption;
            bool hasLayoutSettings = false;
            LayoutSettings settings = null;
            switch (_currentLinkChart.ActiveLayout.Algorithm)
            {
                case KnowledgeLinkChartLayoutAlgorithm.Grid:
                    layoutAlgorithmCaption = Resources.Lsp_GridLayoutCaption;
                    hasLayoutSettings = false;
                    break;
                case KnowledgeLinkChartLayoutAlgorithm.HierarchicalTopToBottom:
                case KnowledgeLinkChartLayoutAlgorithm.HierarchicalBottomToTop:
                    layoutAlgorithmCaption = Resources.Lsp_HierarchicalLayoutCaption;
                    hasLayoutSettings = false;
                    break;
                case KnowledgeLinkChartLayoutAlgorithm.RadialNodeCentric:
                case KnowledgeLinkChartLayoutAlgorithm.RadialRootCentric:
                    layoutAlgorithmCaption = Resources.Lsp_RadialLayoutCaption;
                    hasLayoutSettings = false;
                    break;
                case KnowledgeLinkChartLayoutAlgorithm.TreeLeftToRight:
                case KnowledgeLinkChartLayoutAlgorithm.TreeRightToLeft:
                case KnowledgeLinkChartLayoutAlgorithm.TreeBottomToTop:
                case KnowledgeLinkChartLayoutAlgorithm.TreeTopToBottom:
                    layoutAlgorithmCaption = Resources.Lsp_TreeLayoutCaption;
                    hasLayoutSettings = false;
                    break;
                case KnowledgeLinkChartLayoutAlgorithm.GeographicOrganicStandard:
                    layoutAlgorithmCaption = Resources.Lsp_GeographicLayoutCaption;
                    hasLayoutSettings = true;
                    settings = new OrganicLayoutSettings(_currentLinkChart, true);
                    break;
                case KnowledgeLinkChartLayoutAlgorithm.OrganicStandard:
                case KnowledgeLinkChartLayoutAlgorithm.OrganicCommunity:
                case KnowledgeLinkChartLayoutAlgorithm.OrganicFusiform:
                case KnowledgeLinkChartLayoutAlgorithm.OrganicLeafCircle:
                    layoutAlgorithmCaption = Resources.Lsp_OrganicLayoutCaption;
                    hasLayoutSettings = true;
                    settings = new OrganicLayoutSettings(_currentLinkChart, false);
                    break;
                case KnowledgeLinkChartLayoutAlgorithm.ChronologicalMultiple:
                    layoutAlgorithmCaption = Resources.Lsp_MultiTimelineLayoutCaption;
                    hasLayoutSettings = true;
                    settings = new ChronologicalLayoutSettings(_currentLinkChart, true);
                    break;
                case KnowledgeLinkChartLayoutAlgorithm.ChronologicalSingle:
                    layoutAlgorithmCaption = Resources.Lsp_TimelineLayoutCaption;
                    hasLayoutSettings = true;
                    settings = new ChronologicalLayoutSettings(_currentLinkChart, false);
                    break;
                default:
                    break;
            }

            // Assigning CurrentLayoutSettings disposes the previously held settings even when the
            // new value is null, so each call replaces the pane's settings object.
            Caption = Resources.Lsp_DefaultPaneCaption;
            HasNoSettings = !hasLayoutSettings;
            CurrentLayoutSettings = settings;
            CurrentLayoutAlgorithmCaption = layoutAlgorithmCaption;

        }

        /// <summary>
        /// Passing true subscribes the six framework event handlers, and passing false removes the
        /// same six.
        /// </summary>
        private void InitializeEvents(bool subscribe)
        {
            if (subscribe)
            {
                if (!_eventsSubscribed)
                {
                    ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
                    MapViewInitializedEvent.Subscribe(OnMapViewInitializedEvent);
                    ProjectClosingEvent.Subscribe(OnProjectClosing);
                    ProjectCloseCanceledEvent.Subscribe(OnProjectCloseCancel);
                    PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged);
                    KnowledgeLinkChartLayoutChangedEvent.Subscribe(LinkChartLayoutChanged);
                    _eventsSubscribed = true;
                }
            }
            else
            {
                if (_eventsSubscribed)
                {
                    ActivePaneChangedEvent.Unsubscribe(OnActivePaneChanged);
                    MapViewInitializedEvent.Unsubscribe(OnMapViewInitializedEvent);
                    ProjectClosingEvent.Unsubscribe(OnProjectClosing);
                    ProjectCloseCanceledEvent.Unsubscribe(OnProjectCloseCancel);
                    PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);
                    KnowledgeLinkChartLayoutChangedEvent.Unsubscribe(LinkChartLayoutChanged);
                    _eventsSubscribed = false;
                }
            }
        }

        /// <summary>
        /// async void with an empty catch, so no exception escapes into event dispatch. It acts
        /// only when the sign-on change concerns the portal that the saved workspace connection
        /// belongs to.
        /// </summary>
        private async void OnPortalSignOnChanged(PortalSignOnChangedEventArgs obj)
        {
            try
            {
                if (_workspaceConnection != null)
                {
                    //Check that the workspace connection still points to the associated connection
                    if (
                        await Utilities.IsConnectedToPortalWithKGS(
                            XmlUtil.ToXml(_workspaceConnection), obj?.Portal?.PortalUri))
                    {
                        await Task.Delay(300);	//Yes... do this to allow things to stabilize
                        CanAccessPortal = obj.IsSignedOn;
                        if (CanAccessPortal)
                        {
                            // Compatibility is rechecked only on sign-in; on sign-out,
                            // CanAccessPortal becomes false and blocks the pane while
                            // IsServerCompatible keeps its earlier value.
                            IsServerCompatible = KnowledgeGraphModule.GetServerCompatibleState(_workspaceConnection);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// In test mode no dialog is shown, so nothing blocks automated runs.
        /// </summary>
        private void ShowModalWarning(string title, string detail)
        {
            if (!FrameworkApplication.TestMode)
				MessageBox.Show(detail, title, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Returns MessageBoxResult.None in test mode, so callers must treat None as having no user
        /// answer.
        /// </summary>
        private MessageBoxResult ShowModalQuery(string title, string detail, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage)
        {
            MessageBoxResult result = MessageBoxResult.None;
            if (!FrameworkApplication.TestMode)
				result = MessageBox.Show(detail, title, messageBoxButton, messageBoxImage);
            return result;
        }

        /// <summary>
        /// A null layer skips the whole block and only clears IsOffline, leaving the stored
        /// connection fields from any earlier setup in place.
        /// </summary>
        private void SetupForLinkChartPane(KnowledgeGraphLayer knowledgeGraphLayer)
        {
            if (knowledgeGraphLayer != null)
            {
                //Save the layer info in case we get destoryed and have to come back later
                CIMWorkspaceConnection workspaceConnection =
                    Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(knowledgeGraphLayer.GetDataConnection());

                _serviceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(workspaceConnection);
                _workspaceConnection = workspaceConnection;
                _linkChartURI = knowledgeGraphLayer.URI;
                _linkChartMapURI = knowledgeGraphLayer.Map != null ? knowledgeGraphLayer.Map.URI : string.Empty;

                //Get LinkChart, if not there subscribe and wait
                _currentLinkChart = KnowledgeGraphModule.GetLinkChartByUri(knowledgeGraphLayer.URI);

                // When the chart is not registered yet, the view shows as initializing and waits;
                // unsubscribing before subscribing keeps the handler registered once even if setup
                // runs repeatedly.
                if (_currentLinkChart == null)
                {
                    IsInitializing = true;
                    LinkChartReadyEvent.Unsubscribe(LinkChartReady);
                    LinkChartReadyEvent.Subscribe(LinkChartReady);
                }
                else
                {
                    IsInitializing = false;
                    PrepareView();
                }

            }
            // Cleared in both branches, so the pane can still be blocked afterwards only by portal
            // access or server compatibility.
            IsOffline = false;
        }

        /// <summary>
        /// Clears the pane and chart but leaves the saved URIs and current settings; IsOffline true
        /// makes PaneBlockedMessage return the no-link-chart text.
        /// </summary>
        private void SetupForNonMatchingPanes()
        {
            _currentPane = null;
            _currentLinkChart = null;
            Caption = Resources.Lsp_DefaultPaneCaption;
            IsOffline = true;
        }

        /// <summary>
        /// Folds the exception message and stack trace into one newline-separated text and passes
        /// it to the string overload.
        /// </summary>
        private static void LogError(Exception exception, string title, string functionName)
        {
            LogError(
                $@"Exception message:{'\n'}{exception.Message}{'\n'}Stack trace:{'\n'}{exception.StackTrace}", title,
                functionName);
        }

        /// <summary>
        /// Each sink has its own try block, so a failure writing the event log still lets the trace
        /// entry be written, and neither failure propagates.
        /// </summary>
        private static void LogError(string msg, string title, string functionName)
        {
            //Log to the log file
            try
            {
                EventLog.Write(EventLog.EventType.Error, msg, functionName, title);
            }
            catch { }
            //Log to the trace log
            try
            {
                Trace.TraceError($@"{title}{'\n'}Error occurred in function '{functionName}'.{'\n'}{msg}");
            }
            catch { }
        }

        #region Overrides
        /// <summary>
        /// On activation, the pane re-syncs with whichever pane is active at that moment.
        /// </summary>
        protected override void OnActivate(bool isActive)
        {
            base.OnActivate(isActive);
            if (isActive)
            {
                ProcessPaneForUpdate(FrameworkApplication.Panes.ActivePane);
            }
        }

        protected override void OnShow(bool isVisible)
        {
            base.OnShow(isVisible);
            if (isVisible)
            {
                InitializeEvents(true);
            }
        }

        /// <summary>
        /// Hiding removes all event handlers, so pane changes while hidden are only caught up
        /// through OnActivate or the next event after showing.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            InitializeEvents(false);
        }
        #endregion

        /// <summary>
        /// Must run on the queued worker thread. Only a map pane whose map is a link chart reaches
        /// SetupForLinkChartPane, using the first KnowledgeGraphLayer in the flattened layer list;
        /// any other pane goes offline. Exceptions are only traced and leave the state as it was.
        /// </summary>
        private void SetupFromCurrentPane()
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            try
            {
                if (_currentPane is MapPaneViewModel mapPV && mapPV.MapView?.Map is Map map)
                {
                    if (map.MapType == MapType.LinkChart)
                    {
						var klayer = map.GetLayersAsFlattenedList()?.OfType<KnowledgeGraphLayer>()?.FirstOrDefault();
                        if (klayer != null)
                        {
                            var workspaceConnection =
                                Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(klayer.GetDataConnection());
                            // UpdateCanAccessPortal is async void and not awaited, so
                            // SetupForLinkChartPane runs before its portal result is known.
                            UpdateCanAccessPortal(workspaceConnection);

                        }

                        SetupForLinkChartPane(klayer);
                        return;
                    }
                }
                SetupForNonMatchingPanes();
            }
            catch (Exception exception)
            {
                Trace.WriteLine("SetupFromCurrentPane -- " + exception.Message);
            }
        }

        /// <summary>
        /// A null answer from the portal check counts as no access. Whenever portal access or
        /// compatibility fails, IsOffline is cleared so that the blocked message names that cause
        /// instead of the missing link chart. For example, when not signed in, CanAccessPortal
        /// becomes false, IsOffline false, and PaneBlockedMessage returns the sign-in text.
        /// </summary>
        private async void UpdateCanAccessPortal(CIMDataConnection dc)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            var connectedToPortal = await Utilities.IsConnectedToAssociatedPortal(XmlUtil.ToXml(dc));

            CanAccessPortal = connectedToPortal ?? false;
            if (CanAccessPortal)
            {
                UpdateIsServerCompatible(dc);
            }
            if (!CanAccessPortal || !IsServerCompatible)
            {
                IsOffline = false;
            }
        }

        /// <summary>
        /// Reads the compatibility state from the module and, when incompatible, clears IsOffline
        /// so the incompatibility message takes precedence over the no-link-chart message.
        /// </summary>
        private void UpdateIsServerCompatible(CIMDataConnection dc)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            var compatible = KnowledgeGraphModule.GetServerCompatibleState(dc);
            IsServerCompatible = compatible;
            if (!compatible)
            {
                IsOffline = false;
            }
        }

        /// <summary>
        /// SetProperty notifies only on change, but the two derived properties are notified on
        /// every set.
        /// </summary>
        public bool IsServerCompatible
        {
            get
            {
                return _isServerCompatible;
            }
            set
            {
                SetProperty(ref _isServerCompatible, value, () => IsServerCompatible);
                NotifyPropertyChanged("IsPaneBlocked");
                NotifyPropertyChanged("PaneBlockedMessage");
            }
        }

        public bool CanAccessPortal
        {
            get
            {
                return _canAccessPortal;
            }
            set
            {
                SetProperty(ref _canAccessPortal, value, () => CanAccessPortal);
                NotifyPropertyChanged("IsPaneBlocked");
                NotifyPropertyChanged("PaneBlockedMessage");
            }
        }

        /// <summary>
        /// The checks run in order of precedence, offline first, then portal access, then
        /// compatibility; null is returned exactly when IsPaneBlocked is false.
        /// </summary>
        public string PaneBlockedMessage
        {
            get
            {
                if (IsOffline)
                {
                    return Resources.Lsp_NoLinkChartMessage;
                }
                if (!CanAccessPortal)
                {
                    return Resources.SignIntoPortal;
                }

                if (!IsServerCompatible)
                {
                    return Resources.ServerIncompatible;
                }
                return null;
            }
        }

        public bool IsPaneBlocked
        {
            get
            {
                return IsOffline || !IsServerCompatible || !CanAccessPortal;
            }
        }

        /// <summary>
        /// The returned task is not awaited, so the pane switch completes in the background; the
        /// same-pane check is repeated inside SetAssociatedPaneAsync.
        /// </summary>
        private void ProcessPaneForUpdate(Pane pane)
        {
            if (_currentPane != pane)
            {
                SetAssociatedPaneAsync(pane);
            }
        }

        private void OnActivePaneChanged(PaneEventArgs args)
        {
            ProcessPaneForUpdate(args.IncomingPane);
        }

        /// <summary>
        /// Associating null sends setup down the non-matching path, which sets IsOffline and clears
        /// the chart while the project closes.
        /// </summary>
        private async Task OnProjectClosing(ProjectClosingEventArgs arg)
        {
            await SetAssociatedPaneAsync(null);
        }

        /// <summary>
        /// After a cancelled close, the pane is re-associated with the still-active pane.
        /// </summary>
        private void OnProjectCloseCancel(ProjectEventArgs obj)
        {
            ProcessPaneForUpdate(FrameworkApplication.Panes.ActivePane);
        }

        /// <summary>
        /// Handles two cases. With no associated pane, an active link chart pane is adopted.
        /// Otherwise, setup is rerun when the initialized view shows the same map as the associated
        /// pane, which covers a pane that was associated before its map view had a map.
        /// </summary>
        private void OnMapViewInitializedEvent(MapViewEventArgs obj)
        {
            if (_currentPane == null)
            {
                if (FrameworkApplication.Panes.ActivePane is MapPaneViewModel mapPV)
                {
                    if (mapPV.MapView?.Map is Map map && map.MapType == MapType.LinkChart)
                    {
                        SetAssociatedPaneAsync(mapPV);
                        return;
                    }
                }
            }

            if (_currentPane is MapPaneViewModel cPV)
            {
                if ((cPV.MapView?.Map ?? null) == (obj.MapView?.Map ?? null))
                {
                    QueuedTask.Run(SetupFromCurrentPane);
                }
            }
        }

        /// <summary>
        /// Ignores other charts; the handler unsubscribes itself first, so it acts once per wait,
        /// then fetches the chart again by the saved URI before preparing the view.
        /// </summary>
        private void LinkChartReady(LinkChartReadyEventArgs args)
        {
            if (args.LinkChart?.URI == _linkChartURI)
            {
                LinkChartReadyEvent.Unsubscribe(LinkChartReady);
                _currentLinkChart = KnowledgeGraphModule.GetLinkChartByUri(_linkChartURI);
                IsInitializing = false;
                PrepareView();
            }
        }

        /// <summary>
        /// The event identifies the chart by name and map URI, so both must match the saved values;
        /// rebuilding the view replaces and disposes the current settings object.
        /// </summary>
        private void LinkChartLayoutChanged(KnowledgeLinkChartLayoutChangedEventArgs args)
        {
            if (_currentLinkChart != null)
            {
                if (args.LinkChartName == _currentLinkChart.Name &&
                    args.LinkChartMapURI == _linkChartMapURI)
                {
                    PrepareView();
                }
            }
        }
    }
}
