/*
 * Runs the lifecycle of a link chart pane. InitializeAsync reads the map and link chart URIs from
 * the stored view properties, restores the chart's lock and layout flags, builds the filter and
 * analysis view models, optionally loads diagram data and then publishes a created event. The
 * layer and standalone-table handlers compare the affected map member URIs with those the chart
 * uses, and only on a match do they redraw links on the map or refresh the status bar. Chart
 * property changes are routed to the lock, layout-mode, filter and layout setters.
 * UnsubscribeTokens tears down the event subscriptions, while ShowLinksOnMapAsync keeps a one-shot
 * map-view-initialized subscription that removes itself once its view appears.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal partial class LinkChartMapPaneViewModel : TOCMapPaneProviderPane
    {
        /// <summary>
        /// Each token is checked before unsubscribing, so a subscription that was never made or was
        /// already cleared is skipped. The tokens reset at the end are then skipped on any later
        /// call.
        /// </summary>
        private void UnsubscribeTokens()
        {
            // In test mode this returns without touching any subscription or handler.
            if (FrameworkApplication.TestMode) return;

            // The map selection handler is detached through its own hook method rather than
            // through a token here.
            HookMapSelectionChangedEvent(false);
            if (_editCompletedEventToken != null)
                EditCompletedEvent.Unsubscribe(_editCompletedEventToken);

            if (_mapMemberPropertiesChangedEventToken != null)
                MapMemberPropertiesChangedEvent.Unsubscribe(_mapMemberPropertiesChangedEventToken);

            if (_layersRemovedEventToken != null)
                LayersRemovedEvent.Unsubscribe(_layersRemovedEventToken);

            if (_layersAddedEventToken != null)
                LayersAddedEvent.Unsubscribe(_layersAddedEventToken);

            if (_standaloneTablesRemovedEventToken != null)
                StandaloneTablesRemovedEvent.Unsubscribe(_standaloneTablesRemovedEventToken);

            if (_standaloneTablesAddedEventToken != null)
                StandaloneTablesAddedEvent.Unsubscribe(_standaloneTablesAddedEventToken);

            if (_linkChartLoadStartedEventToken != null)
                LinkChartLoadStartedEvent.Unsubscribe(_linkChartLoadStartedEventToken);

            if (_linkChartLoadCompletedEventToken != null)
                LinkChartLoadCompletedEvent.Unsubscribe(_linkChartLoadCompletedEventToken);

            if (_linkChartSelectionChangedEventToken != null)
                LinkChartSelectionChangedEvent.Unsubscribe(_linkChartSelectionChangedEventToken);

            if (_linkChartSelectionClearedEventToken != null)
                LinkChartSelectionClearedEvent.Unsubscribe(_linkChartSelectionClearedEventToken);

            if (_selectionSettingsChangedEventsToken != null)
                SelectionSettingsChangedEvents.Unsubscribe(_selectionSettingsChangedEventsToken);

            if (_projectSavingEventToken != null)
                ProjectSavingEvent.Unsubscribe(_projectSavingEventToken);

            if (_rowDeletedSubscriptionToken != null)
                RowDeletedEvent.Unsubscribe(_rowDeletedSubscriptionToken);

            if (_eventMapViewInitializedToken != null)
                MapViewInitializedEvent.Unsubscribe(_eventMapViewInitializedToken);

            if (_projectClosingEventToken != null)
                ProjectClosingEvent.Unsubscribe(_projectClosingEventToken);

            if (_projectCloseCanceledEventToken != null)
                ProjectCloseCanceledEvent.Unsubscribe(_projectCloseCanceledEventToken);

            if (_linkChartNodeSetsAddedEventToken != null)
                LinkChartEntitiesAddedEvent.Unsubscribe(_linkChartNodeSetsAddedEventToken);

            if (_linkChartNodeSetsRemovedEventToken != null)
                LinkChartEntitiesRemovedEvent.Unsubscribe(_linkChartNodeSetsRemovedEventToken);

            if (_linkChartLinkSetsAddedEventToken != null)
                LinkChartRelationshipsAddedEvent.Unsubscribe(_linkChartLinkSetsAddedEventToken);

            if (_linkChartLinkSetsRemovedEventToken != null)
                LinkChartRelationshipsRemovedEvent.Unsubscribe(_linkChartLinkSetsRemovedEventToken);

            if (_linkChartsRemovedEventToken != null)
                LinkChartsRemovedEvent.Unsubscribe(_linkChartsRemovedEventToken);

            if (_linkChartPropertiesChangedEventToken != null)
                LinkChartPropertiesChangedEvent.Unsubscribe(_linkChartPropertiesChangedEventToken);

            if (_linkChartEntityPropertiesChangedEventToken != null)
                LinkChartEntityPropertiesChangedEvent.Unsubscribe(_linkChartEntityPropertiesChangedEventToken);

            if (_linkChartRelationshipPropertiesChangedEventToken != null)
                LinkChartRelationshipPropertiesChangedEvent.Unsubscribe(_linkChartRelationshipPropertiesChangedEventToken);

            if (_MapClosedEventToken != null)
                MapClosedEvent.Unsubscribe(_MapClosedEventToken);

            if (_linkChartFilterGroupsAddedEventToken != null)
                LinkChartFilterGroupsAddedEvent.Unsubscribe(_linkChartFilterGroupsAddedEventToken);

            if (_linkChartFilterGroupsRemovedEventToken != null)
                LinkChartFilterGroupsRemovedEvent.Unsubscribe(_linkChartFilterGroupsRemovedEventToken);

            if (_linkChartFilterGroupPropertiesChangedEventToken != null)
                LinkChartFilterGroupPropertiesChangedEvent.Unsubscribe(_linkChartFilterGroupPropertiesChangedEventToken);

            if (_linkChartFiltersAddedEventToken != null)
                LinkChartFiltersAddedEvent.Unsubscribe(_linkChartFiltersAddedEventToken);

            if (_linkChartFiltersRemovedEventToken != null)
                LinkChartFiltersRemovedEvent.Unsubscribe(_linkChartFiltersRemovedEventToken);

            if (_linkChartFilterPropertiesChangedEventToken != null)
                LinkChartFilterPropertiesChangedEvent.Unsubscribe(_linkChartFilterPropertiesChangedEventToken);

            // The filter view model is attached with a plain .NET event in InitializeAsync, so it
            // is detached the same way and not through a token.
            if (LinkChartFilterByLinksVM != null)
		        LinkChartFilterByLinksVM.PropertyChanged -= LinkChartFilterByLinksVMOnPropertyChanged;

            _editCompletedEventToken = null;
            _mapMemberPropertiesChangedEventToken = null;
            _layersRemovedEventToken = null;
            _layersAddedEventToken = null;
            _standaloneTablesRemovedEventToken = null;
            _standaloneTablesAddedEventToken = null;
            _linkChartLoadStartedEventToken = null;
            _linkChartLoadCompletedEventToken = null;
            _linkChartSelectionChangedEventToken = null;
	        _linkChartSelectionClearedEventToken = null;
            _selectionSettingsChangedEventsToken = null;
            _projectSavingEventToken = null;
            _rowDeletedSubscriptionToken = null;
            _projectClosingEventToken = null;
            _projectCloseCanceledEventToken = null;
            _linkChartNodeSetsAddedEventToken = null;
            _linkChartNodeSetsRemovedEventToken = null;
            _linkChartLinkSetsAddedEventToken = null;
            _linkChartLinkSetsRemovedEventToken = null;
            _linkChartsRemovedEventToken = null;
            _linkChartPropertiesChangedEventToken = null;
            _linkChartEntityPropertiesChangedEventToken = null;
            _linkChartRelationshipPropertiesChangedEventToken = null;
            _MapClosedEventToken = null;
            _linkChartFilterGroupsAddedEventToken = null;
            _linkChartFilterGroupsRemovedEventToken = null;
            _linkChartFilterGroupPropertiesChangedEventToken = null;
            _linkChartFiltersAddedEventToken = null;
            _linkChartFiltersRemovedEventToken = null;
            _linkChartFilterPropertiesChangedEventToken = null;
        }

        #region Interactive Mode functions for LinkChart
        /// <summary>
        /// Runs on the UI thread and does nothing when the value is unchanged. On locking, Pan is
        /// chosen if none of the Pan, Select, Zoom or Analysis tools is enabled, and otherwise
        /// Select is re-applied only if it is enabled. On unlocking, Select is re-applied if
        /// enabled. For example, locking with only Zoom enabled changes no tool.
        /// </summary>
        private Task SetLockedAsync(bool newLockedValue)
        {
            return Utilities.StartOnUIThread(() =>
                           {
                               if (newLockedValue != IsLocked)
                               {
                                   IsLocked = newLockedValue;

                                   ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, $"Lock command, is locked = {IsLocked}");
                                   // The framework state is updated before any tool is switched,
                                   // so tools set below see the new lock state.
                                   UpdateStatesForIsLocked();

                                   if (IsLocked)
                                   {
                                       if (!PanToolEnabled && !SelectToolEnabled && !ZoomToolEnabled && !AnalysisToolEnabled)
                                       {
                                           OnSetToolLinkChartCommandYWorks("Pan");
                                       }
                                       else
                                       {
                                           if (SelectToolEnabled)
                                           {
                                               OnSetToolLinkChartCommandYWorks("Select");
                                           }
                                       }
                                   }
                                   else
                                   {
                                       if (SelectToolEnabled)
                                       {
                                           OnSetToolLinkChartCommandYWorks("Select");
                                       }
                                   }
                               }
                           });
        }
        #endregion

        /// <summary>
        /// Mirrors IsLocked into the "esri_intel_linkchart_is_locked_state" framework state, which
        /// is activated while the chart is locked and deactivated otherwise.
        /// </summary>
        internal void UpdateStatesForIsLocked()
        {
            if (IsLocked)
            {
                FrameworkApplication.State.Activate("esri_intel_linkchart_is_locked_state");
            }
            else
            {
                FrameworkApplication.State.Deactivate("esri_intel_linkchart_is_locked_state");
            }
        }

        /// <summary>
        /// Every read stamps the pane's current instance ID into the cached view and has
        /// LinkChartService write this chart's state into it. The same cached object is returned,
        /// not a copy.
        /// </summary>
        public override CIMView ViewState
        {
            get
            {
                _cimView.InstanceID = (int) InstanceID;
                LinkChartService.SaveViewState(_cimView, LinkChartUri);
                return _cimView;
            }
        }

        /// <summary>
        /// The map URI has to be set before base.InitializeAsync runs. The overlay manager exists
        /// only after the base call, so the link-drawing methods return early until then.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            // The as-cast gives null when the "MAPURI" entry is not a string.
            string mapUri = ((CIMGenericView)_cimView).ViewProperties["MAPURI"] as string;
            await SetMapURI(mapUri);

            await base.InitializeAsync();
            _linkChartOverlayManager = new LinkChartOverlayManager();
            
            // LinkChartUri is replaced only when the stored key is present and not blank, and
            // otherwise keeps its current value.
            if (((CIMGenericView)_cimView).ViewProperties.ContainsKey("LinkChartUriKey"))
            {
                var linkChartUri = ((CIMGenericView)_cimView).ViewProperties["LinkChartUriKey"].ToString();
                if (!string.IsNullOrWhiteSpace(linkChartUri))
                    LinkChartUri = linkChartUri;
            }
            var chart = LinkChartMapping;
            if (chart != null)
            {
                // The IDs of all entities are gathered so that the entity-ID-to-map-member lookup
                // for this chart's URI can be rebuilt before the relationship state and layer
                // backing fields are refreshed.
                var idCollection = chart.Entities.Select(x => x.ID).ToList();
                RefreshItemInEntityIdToMapMemberCollection(LinkChartUri, idCollection);

                UpdateLinkChartRelationshipState();
                
                LinkChartService.yFilesService.HandleRebuildOfLinkChartLayerUri2BackingFieldNames(chart);

                // This is cleared after the rebuild steps above, so a freshly loaded chart starts
                // out not dirty.
                chart.IsGraphMLDirty = false;
                // The backing fields are written directly, so the tool switching, state activation
                // and logging in SetLockedAsync do not run here. _isPaused holds the inverse of
                // the chart's interactive layout mode.
                _isLocked = chart.Locked;
                _isPaused = !chart.InteractiveLayoutMode;
            }

            var map = MapView?.Map;
            // When there is no chart or its name is blank, the caption is a unique name the module
            // generates from the localized link chart resource string.
            Caption = string.IsNullOrWhiteSpace(chart?.Name) ? LinkChartModule.Instance.GetLinkChartUniqueName(LocalResources.LinkChartRes.LinkChart)  : chart.Name;

            // This call is not awaited, so initialization carries on without waiting for it.
            InitializeYWorksAsync();

            // Only the first pane to initialize while no pane is recorded becomes the last active
            // one, and later panes leave the recorded value alone.
            if (LinkChartModule.Instance.LastActiveLinkChartMapPane == null)
            {
                LinkChartModule.Instance.LastActiveLinkChartMapPane = this;
            }

            FrameworkApplication.State.Activate("esri_intel_linkChart_paneState");

            // The Pan tool is set on startup only outside test mode.
            if (!FrameworkApplication.TestMode)
                SetTool("Pan");

            // Without a chart the filter view model is created with its parameterless constructor.
            // Removing the handler before adding it keeps it attached at most once.
            LinkChartFilterByLinksVM = chart == null ? new LinkChartFilterByLinksViewModel() : new LinkChartFilterByLinksViewModel(chart);
            LinkChartFilterByLinksVM.PropertyChanged -= LinkChartFilterByLinksVMOnPropertyChanged;
            LinkChartFilterByLinksVM.PropertyChanged += LinkChartFilterByLinksVMOnPropertyChanged;

            AnalysisWindowViewModel = new LinkChartAnalysisWindowViewModel(LinkChartUri);


            // Diagram data is loaded only when feature nodes can be loaded, and InitializeAsync
            // waits for that load to finish.
            if (CanLoadFeatureNodes)
            {
                await LoadDiagramData(true, true);
            }

            // The pane is flagged as initialized and announced only after every step above,
            // including the optional diagram load, has completed.
            IsPaneInitialized = true;
            LinkChartCreatedEvent.Publish(new LinkChartCreatedEventArgs(LinkChartUri, Caption));
        }

        /// <summary>
        /// Only changes to the LollipopPoints selection setting are handled, and all other
        /// properties return at once.
        /// </summary>
        private void OnSelectionSettingsChanged(SelectionSettingsEventArgs args)
        {
            if (args.PropertyName != SelectionProperty.LollipopPoints) return;

            var timestamp = Stopwatch.GetTimestamp();
            // The refresh runs without being awaited. The callback logs the elapsed milliseconds,
            // measured from the timestamp taken just before the call.
            ProHelper.NonAwaitCall(UpdateShowLinksOnMapAsync(), () =>
            {
                // Log performance
                ProDiagnosticsEventLogger.Instance?.EventLogWrite( EventType.Performance, "Performance", "LinkChart.Load", "OnSelectionSettingsChanged", Convert.ToUInt32((Stopwatch.GetElapsedTime(timestamp)).TotalMilliseconds) );
            });

        }


        /// <summary>
        /// When feature nodes cannot be loaded, this returns without touching the overlays.
        /// Otherwise the existing overlays are cleared first, so turning ShowLinksOnMapEnabled off
        /// removes links already drawn.
        /// </summary>
        internal Task ShowLinksOnMapAsync()
        {
            if (!CanLoadFeatureNodes)
            {
                return Task.CompletedTask;
            }

            _linkChartOverlayManager?.ClearOverlayObjects();

            if (!ShowLinksOnMapEnabled)
                return Task.CompletedTask;

            var pane = MapView?.Map?.URI?.GetMapPaneFromURI() as Pane;
            // When the pane is null, the comparison with false is itself false, so drawing goes
            // ahead directly. Drawing is deferred only for a pane that exists but is not yet
            // initialized.
            if (pane?.Initialized == false)
            {
                // Any earlier pending subscription is replaced, so at most one deferred draw waits
                // for a map view. The returned task completes at once instead of waiting for that
                // draw.
                if (_eventMapViewInitializedToken != null)
                    MapViewInitializedEvent.Unsubscribe(_eventMapViewInitializedToken);
                _eventMapViewInitializedToken = MapViewInitializedEvent.Subscribe(async args =>
                {
                    await OnMapViewInitializedEvent(args, pane);
                });
                return Task.CompletedTask;
            }

            return ZoomToLinkChartLinksOnMapAsync();
        }

        private async Task OnMapViewInitializedEvent(MapViewEventArgs args, Pane pane)
        {
            // Only the map view belonging to the pane captured in ShowLinksOnMapAsync triggers the
            // draw. Other views leave the subscription in place.
            if (args.MapView == (pane as IMapPane)?.MapView)
            {
                // The handler unsubscribes itself before drawing, so the deferred draw runs once.
                MapViewInitializedEvent.Unsubscribe(_eventMapViewInitializedToken);
                _eventMapViewInitializedToken = null;
                await ZoomToLinkChartLinksOnMapAsync();
            }



        }

        private async Task ZoomToLinkChartLinksOnMapAsync()
        {
            // This does nothing without an active map view or before InitializeAsync has created
            // the overlay manager.
            if (MapView.Active == null || _linkChartOverlayManager == null) return;
            var timestamp = Stopwatch.GetTimestamp();
            // The links come from the chart mapping together with the current filtered graph and
            // graph selection, so the drawing reflects what the chart currently shows and selects.
            var linksToDraw = LinkChartService.GetLinks(LinkChartMapping,
                FilteredGraph,
                GraphSelection);
            await _linkChartOverlayManager.ShowLinksOnMapAsync(MapURI, linksToDraw);

            // Log performance
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Performance, "Performance", "LinkChart.Load", "DisplayLinksOnMap", Convert.ToUInt32((Stopwatch.GetElapsedTime(timestamp)).TotalMilliseconds));
        }

        /// <summary>
        /// As an example, if the chart uses layers A and B and layers B and C are removed, the
        /// links are redrawn, the overlays for both B and C are cleared, and the status bar is
        /// refreshed. If only C is removed, C's overlays are still cleared, but there is no redraw
        /// and no status bar refresh.
        /// </summary>
        private async void OnLayersRemovedEvent(LayerEventsArgs args)
        {
            var removedMapMemberUrisList = args.Layers.GetMapMembersAsFlattenedList().ConvertAll(x => x.URI);
            
            
            // The URIs of every map member the chart refers to are compared with the removed ones.
            var l2TGuids = LinkChartMapping.GetAllMapMemberUris();

            // Check if the shown links on the map should be updated.
            var hasIntersection = l2TGuids.Intersect(removedMapMemberUrisList).Any();
            if (hasIntersection)
            {
                await UpdateShowLinksOnMapAsync();
            }

            // Overlays are cleared for every removed member, including members the chart does not
            // use.
            for (var i = 0; i < removedMapMemberUrisList.Count; i++)
            {
                var mapMemberUri = removedMapMemberUrisList[i];
                _linkChartOverlayManager?.ClearOverlayObjects(mapMemberUri, true);
            }

            if (hasIntersection)
                TriggerNotifyPropertyChangedForStatusBar();
        }

        /// <summary>
        /// Links are redrawn and the status bar is refreshed only when an added layer is one of the
        /// map members the chart uses. Other additions are ignored.
        /// </summary>
        private async void OnLayersAddedEvent(LayerEventsArgs args)
        {
            var l2TUris = LinkChartMapping.GetAllMapMemberUris();

            // Check if the shown links on the map should be updated.
            var isIntersection = args.Layers.ContainsMapMember(l2TUris);
            if (isIntersection)
            {
                await UpdateShowLinksOnMapAsync();
                TriggerNotifyPropertyChangedForStatusBar();
            }
        }

        /// <summary>
        /// Tables draw no links on the map, so a match here only refreshes the status bar.
        /// </summary>
        private void OnStandaloneTablesAddedEvent(StandaloneTableEventArgs args)
        {
            var addedMapMemberUris = args.Tables.Select(p => p.URI).ToList();

            
            var originalGuids = LinkChartMapping.GetAllMapMemberUris();

            // Check if the status bar should be updated.
            if (originalGuids.Intersect(addedMapMemberUris).Any())
                TriggerNotifyPropertyChangedForStatusBar();
        }

        /// <summary>
        /// As with added tables, a removed table that the chart uses triggers only a status bar
        /// refresh.
        /// </summary>
        private void OnStandaloneTablesRemovedEvent(StandaloneTableEventArgs args)
        {
            var removedMapMemberUris = args.Tables.Select(p => p.URI).ToList();

            
            var l2TUris = LinkChartMapping.GetAllMapMemberUris();

            // Check if the status bar should be updated.
            if (l2TUris.Intersect(removedMapMemberUris).Any())
                TriggerNotifyPropertyChangedForStatusBar();
        }

        /// <summary>
        /// Each lookup returns the chart only when the event carries that property for this pane's
        /// LinkChartUri, and a null result skips that property. The properties are applied in a
        /// fixed order: lock, interactive mode, min-links filter flag, min links, then layout. Each
        /// awaited step finishes before the next one starts.
        /// </summary>
        internal async void OnLinkChartPropertiesChangedEvent(LinkChartPropertiesChangedEventArgs obj)
        {
            var tLockChart = obj.GetLinkChartWithHint(LinkChartUri, LinkChartProperty.Locked);
            if (tLockChart != null) await SetLockedAsync(tLockChart.Locked);


            var tInteractiveChart = obj.GetLinkChartWithHint(LinkChartUri, LinkChartProperty.InteractiveLayoutMode);
            if (tInteractiveChart != null) await SetInteractiveLayoutModeAsync(tInteractiveChart.InteractiveLayoutMode);

            var tFilterByMinChart = obj.GetLinkChartWithHint(LinkChartUri, LinkChartProperty.FilterByMinLinks);
            // The filter flag and the minimum link count are copied straight into the filter view
            // model without going through an async setter.
            if (tFilterByMinChart != null) LinkChartFilterByLinksVM.FilterByMinLinks = tFilterByMinChart.FilterByMinLinks;

            var tMinChart = obj.GetLinkChartWithHint(LinkChartUri, LinkChartProperty.MinLinks);
            if (tMinChart != null) LinkChartFilterByLinksVM.MinLinks = tMinChart.MinLinks;

            var tLayoutAlgoChart = obj.GetLinkChartWithHint(LinkChartUri, LinkChartProperty.LayoutAlgorithm);
            if (tLayoutAlgoChart != null) await SetLayoutAsync(tLayoutAlgoChart.LayoutAlgorithm);
            
        }
    }
}
