/*
 * Keeps the facility module's per-map container editing and association view modes in step with
 * what happens in the application. The constructor subscribes to active map view, map closing,
 * layer visibility, layer added and removed, edit completed and map editing-mode events, and the
 * finalizer unsubscribes them through CleanUp. The active map URI is shared state: view changes
 * and the reset methods set it, and the row created and row deleted subscriptions are rebuilt for
 * that map. Row creation forwards new rows to the module while container editing is on. Deleting,
 * undoing or discarding the active container, or hiding or removing its layers, turns container
 * editing off and resets the panes.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    /// <summary>
    /// Only one instance may exist; the constructor records it in a static field and throws on a
    /// second construction.
    /// </summary>
    internal sealed class NetworkAnalysisFacilityContext : PropertyChangedBase
    {
        /// <summary>
        /// Set once by the constructor and never cleared here, so a later construction throws even
        /// after this instance's finalizer has run.
        /// </summary>
        private static NetworkAnalysisFacilityContext _singleton;

        /// <summary>
        /// URI of the map whose row events are being listened to; it stays empty until a view with
        /// a map becomes active or a reset runs, and OnLayerAdded does nothing while it is empty.
        /// </summary>
        private string _activeMapURI = string.Empty;
        /// <summary>
        /// Tokens for row created subscriptions, kept so that CleanupCreateRowEventListener can
        /// unsubscribe them before the next rebuild.
        /// </summary>
        private List<SubscriptionToken> _onRowCreatedEventsTokens = null;
        /// <summary>
        /// Tokens for row deleted subscriptions on the utility network feature classes, released by
        /// CleanUpDeleteRowEventListener.
        /// </summary>
        private List<SubscriptionToken> _onRowDeletedEventTokens = null;

        /// <summary>
        /// Registers every application-level handler; the handlers in turn rebuild the
        /// per-feature-class row subscriptions.
        /// </summary>
        internal NetworkAnalysisFacilityContext()
        {
            if (_singleton != null)
            {
                //same behavior as a "static singleton" - all the same.
                throw new InvalidOperationException("Only one instance of the NetworkAnalysisFacilityContext can be created.");
            }

            // Stored before any subscription, so a second construction attempt throws before it
            // can register duplicate handlers.
            _singleton = this;

            _onRowCreatedEventsTokens = new List<SubscriptionToken>();
            _onRowDeletedEventTokens = new List<SubscriptionToken>();

            ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);

            ArcGISMapClosingEvents.Subscribe(OnMapClosing, false);

            // layer changed, removed, added
            ArcGIS.Desktop.Mapping.Events.MapMemberPropertiesChangedEvent.Subscribe(OnLayerChanged, false);
            ArcGIS.Desktop.Mapping.Events.LayersRemovedEvent.Subscribe(OnLayerRemoved, false);
            ArcGIS.Desktop.Mapping.Events.LayersAddedEvent.Subscribe(OnLayerAdded, false);

            // Edits discarded
            ArcGIS.Desktop.Editing.Events.EditCompletedEvent.Subscribe(OnEditsDiscarded, false);

            // Edit Mode changed
            ArcGIS.Desktop.Mapping.Events.MapPropertyChangedEvent.Subscribe(OnMapPropertiesChanged, false);
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the instance, so the application events
        /// stay subscribed until then.
        /// </summary>
        ~NetworkAnalysisFacilityContext()
        {
            CleanUp();
        }

        /// <summary>
        /// Rebuilds the row created listeners and then the row deleted listeners for the given map,
        /// each queued in turn; both inner calls also make this map the active map URI. Failures
        /// are written to the trace and not rethrown.
        /// </summary>
        internal async Task ResetContainerEditMode(Map map)
        {
            try
            {
                await QueuedTask.Run(() => ResetCreateRowEventListener(map));
                await QueuedTask.Run(() => ResetDeleteRowEventListener(map));
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- ResetContainerEditMode exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- ResetContainerEditMode exception ---");
            }
        }

        #region Event Listeners
        // handles create events to update the Container View Pane
        private void OnRowCreated(RowChangedEventArgs args)
        {
            // Row events can report other edit types; only new rows are passed on as container
            // content.
            if (args.EditType != EditType.Create)
                return;

            try
            {

                // New rows count as container content only while container editing is on for the
                // map being listened to.
                if (NetworkAnalysisFacilityModule.Singleton.IsContainerEditingModeEnabled(_activeMapURI))
                {
                    NetworkAnalysisFacilityModule.Singleton.AddContainerContentAsync(_activeMapURI, args);
                }

            }
            catch (Exception ex)
            {
                // Cancelling the edit stops a row from being created when it could not be added to
                // the container.
                args.CancelEdit(ex.Message, false);
            }
        }

        /// <summary>
        /// Points the row listeners and the association button at the newly activated map; views
        /// without a map are ignored.
        /// </summary>
        private async void OnActiveMapViewChanged(ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEventArgs obj)
        {
            if (obj?.IncomingView?.Map == null)
                return;

            await QueuedTask.Run(() =>
            {
                try
                {
                    // Set before ResetRowEventListeners, which looks up the map by this URI.
                    _activeMapURI = obj.IncomingView.Map.URI;
                    // This call starts the rebuild and returns at its first await, so the button
                    // update below does not wait for the subscriptions to finish.
                    ResetRowEventListeners();

                    SetViewerAssociationEnableState(obj.IncomingView);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnActiveMapViewChanged exception ---");
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnActiveMapViewChanged exception ---");
                }
            });
        }

        /// <summary>
        /// Sets the association button's checked state from the module's association mode for this
        /// view, using the internal map view wrapper that the module expects.
        /// </summary>
        private void SetViewerAssociationEnableState(MapView mapView)
        {
            MapViewInternal mapViewInternal = NetworkAnalysisFacilityModule.MappingInternal.GetInternalMapView(mapView);
            var enableState = NetworkAnalysisFacilityModule.Singleton.IsAssociationsViewModeEnabled(mapViewInternal);

            var cmd = FrameworkApplication.GetPlugInWrapper("esri_networkanalysis_utility_View_Associations_Mode_Btn", true);
            cmd.Checked = enableState;
        }

        /// <summary>
        /// Turns off container editing for the closing map and then association view mode for its
        /// view, so that neither mode stays on for a map that is no longer open.
        /// </summary>
        private async void OnMapClosing(ArcGISMapClosingEventArgs obj)
        {
            if (obj == null || obj.MapView == null || obj.MapView.Map == null)
                return;

            // on close of an associations enabled mapview, disable the Container Editing mode
            // disable view association mode on map closing

            try
            {
                Map map = obj.MapView.Map;
                await NetworkAnalysisFacilityModule.Singleton.DisableContainerEditingMode(map.URI, Progressor.None);
                await NetworkAnalysisFacilityModule.Singleton.DisableViewAssociationsModeAsync(obj.MapView, Progressor.None);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnMapClosing exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnMapClosing exception ---");
            }


        }

        /// <summary>
        /// Reacts only to visibility changes; any other property change on a map member leaves the
        /// modes and listeners as they are.
        /// </summary>
        private async void OnLayerChanged(MapMemberPropertiesChangedEventArgs args)
        {
            if (args == null || args.EventHints == null || !args.EventHints.Contains(MapMemberEventHint.Visibility))
                return;

            try
            {
                // OfType is lazy, so the same filter is enumerated again in ExitContainmentMode
                // and in UpdatePanes.
                var layers = args.MapMembers.OfType<Layer>();
                // Container editing is disabled before the listeners are rebuilt, so
                // ResetCreateRowEventListener sees the mode off and does not subscribe again to
                // the affected maps.
                await ExitContainmentMode(layers);

                await QueuedTask.Run(() =>
                    {
                        ResetRowEventListeners();
                    });
                
                // The panes are reset through the WPF dispatcher because this code continues after
                // awaits that may not have resumed on the UI thread.
                await Application.Current.Dispatcher.BeginInvoke(new Action(() => UpdatePanes(layers)));
                
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnLayerChanged exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnLayerChanged exception ---");
            }
        }

        /// <summary>
        /// Same sequence as a visibility change: leave containment for the maps of the removed
        /// layers, rebuild the listeners, then reset the panes on the UI thread.
        /// </summary>
        private async void OnLayerRemoved(LayerEventsArgs e)
        {
            if (e == null || e.Layers == null || e.Layers.IsEmpty())
                return;

            try
            {
                await ExitContainmentMode(e.Layers);

                await QueuedTask.Run(() =>
                    {
                        ResetRowEventListeners();
                    });

                await Application.Current.Dispatcher.BeginInvoke(new Action(() => UpdatePanes(e.Layers)));
                
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnLayerRemoved exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnLayerRemoved exception ---");
            }

        }

        /// <summary>
        /// Adds row created subscriptions for newly added feature layers that belong to the active
        /// container map; existing tokens are kept, and no delete listeners are added here.
        /// </summary>
        private async void OnLayerAdded(LayerEventsArgs args)
        {
            if (args == null || args.Layers == null || args.Layers.IsEmpty())
                return;

            try
            {
                // Nothing is subscribed unless a map is active and container editing is on for it.
                if (string.IsNullOrEmpty(this._activeMapURI) || !NetworkAnalysisFacilityModule.Singleton.IsContainerEditingModeEnabled(this._activeMapURI))
                    return;

                var layerPaths = await NetworkAnalysisFacilityModule.Singleton.GetContainerMapFeatureLayersAsync(this._activeMapURI);
                await QueuedTask.Run(() =>
                {

                    foreach (var path in layerPaths)
                    {
                        // Matches a layer path to an added feature layer by URI, ignoring case, so
                        // a path of "A" matches a layer whose URI is "a"; added layers that are
                        // not feature layers never match.
                        var layer = args.Layers.OfType<FeatureLayer>().FirstOrDefault(item => string.Compare(item.URI, path, true) == 0);
                        if (layer != null)
                        {
                            _onRowCreatedEventsTokens.Add(RowCreatedEvent.Subscribe(OnRowCreated, layer.GetFeatureClass(), false));
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnLayerAdded exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnLayerAdded exception ---");
            }

        }


        /// <summary>
        /// Watches for the active container feature being deleted; the container is recognised by
        /// global ID, not by table.
        /// </summary>
        private void OnRowDeleted(RowChangedEventArgs args)
        {
            try
            {
                if (args == null || args.EditType != EditType.Delete || args.Row == null)
                    return;

                var container = NetworkAnalysisFacilityModule.Singleton.GetActiveContainer(this._activeMapURI);
                // A match means the container itself was deleted, so containment is left and the
                // panes that show that feature are reset.
                if (container.globalID == args.Row.GetGlobalID())
                {
                    //Note: the table used in the event parameter could be different from the container layerID...
                    NAFacilityUtil.NonAwaitCall(() => OnContainerDeleted(container.layerID, container.OID));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnRowDeleted exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnRowDeleted exception ---");
            }

        }

        /// <summary>
        /// Detects that an undo or discard removed the active container; an empty global ID means
        /// no container is active and ends the check.
        /// </summary>
        private async Task OnEditsDiscarded(EditCompletedEventArgs eventInfo)
        {

            try
            {
                if (eventInfo == null || (eventInfo.CompletedType != EditCompletedType.Undo && eventInfo.CompletedType != EditCompletedType.Discard))
                    return;

                var container = NetworkAnalysisFacilityModule.Singleton.GetActiveContainer(this._activeMapURI);
                if (container.globalID == System.Guid.Empty)
                    return;

                //for discarded edits, need to check whether the container still exists
                //for undo operations, check whether the container was deleted
                if(eventInfo.CompletedType == EditCompletedType.Discard)
                {
                    // A discard can roll back the creation of the container, so its existence is
                    // checked directly by layer ID and object ID.
                    var featureExist = await NetworkAnalysisFacilityModule.Singleton.DoesFeatureExistsAsync(container.layerID, container.OID);
                    if (featureExist == false)
                    {
                        await OnContainerDeleted(container.layerID, container.OID);
                        return;
                    }
                }
                else
                {
                    // On undo, Deletes gives the deleted object IDs grouped by map member; the
                    // container counts as deleted when the member's internal ID equals the
                    // container layer ID and the list holds the container OID.
                    var deletedGlobalIDs = eventInfo.Deletes?.ToDictionary();
                    if (deletedGlobalIDs == null)
                        return;

                    foreach (var table in deletedGlobalIDs)
                    {
                        // For example, with container layerID 5 and OID 12, a deletes entry for
                        // the member whose ID is 5 that lists 12 triggers OnContainerDeleted.
                        var mapMember = table.Key;
                        var internalMapMember = mapMember as IInternalMapMember;

                        if (container.layerID == internalMapMember.ID)
                        {
                            var ids = table.Value;
                            foreach (var id in ids)
                            {
                                if (id == container.OID)
                                {
                                    //Note: the table used in the event parameter could be different from the container layerID...
                                    await OnContainerDeleted(container.layerID, container.OID);
                                    // This leaves only the inner loop over IDs; any later map
                                    // member with the same layer ID is still checked.
                                    break;
                                }
                                    
                            }
                        }
                    }
                }               
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnEditsDiscarded exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnEditsDiscarded exception ---");
            }
        }

        //disable view association mode on edit mode change
        private async void OnMapPropertiesChanged(MapPropertyChangedEventArgs eventArgs)
        {
            if (!eventArgs.EventHints.Contains(MapEventHint.EditingMode))
                return;

            if (eventArgs.Maps == null)
                return;

            try
            {
                foreach (var map in eventArgs.Maps)
                {
                    // A map can have several views, and association mode is disabled for each of
                    // them, one after another.
                    var mapViews = NetworkAnalysisFacilityModule.MappingInternal.GetMapViews(map);
                    foreach (var mapView in mapViews)
                    {
                        await NetworkAnalysisFacilityModule.Singleton.DisableViewAssociationsModeAsync(mapView, Progressor.None);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnMapPropertiesChanged exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.OnMapPropertiesChanged exception ---");
            }
        }

        /// <summary>
        /// Shows a progressor while container editing is turned off for the active map, then resets
        /// the panes that display the deleted container feature.
        /// </summary>
        private async Task OnContainerDeleted(int containerLayerID, long containerOID)
        {
            using (var progressorSource = new ProgressorSource(Properties.Resources.ExitContainmentView, false))
            {
                // The mode is turned off before the panes are reset.
                await NetworkAnalysisFacilityModule.Singleton.DisableContainerEditingMode(this._activeMapURI, progressorSource.Progressor);
                NetworkAnalysisFacilityModule.Singleton.ResetPanesUsingFeature(containerLayerID, containerOID, true);
            }
        }

        #endregion

        #region Update Panes
        /// <summary>
        /// Converts the layers to their internal map member IDs, the key that ResetPanesUsingLayers
        /// works with.
        /// </summary>
        private void UpdatePanes(IEnumerable<Layer> invalidLayers)
        {
            var ids = new List<int>();
            foreach (var layer in invalidLayers)
            {
                ids.Add(((IInternalMapMember)layer).ID);
            }

            NetworkAnalysisFacilityModule.Singleton.ResetPanesUsingLayers(ids, true);
        }

        /// <summary>
        /// Asks the module which maps have an active container that uses any of these layers, and
        /// turns container editing off for each of them under one progressor.
        /// </summary>
        private async Task ExitContainmentMode(IEnumerable<Layer> invalidLayers)
        {
            using (var progressorSource = new ProgressorSource(Properties.Resources.ExitContainmentView, false))
            {
                // Container editing is turned off for each returned map. These calls are awaited
                // one after another, inside the progressor's scope.
                foreach (var invalidMap in NetworkAnalysisFacilityModule.Singleton.GetActiveContainerMapsForLayers(invalidLayers))
                {
                    await NetworkAnalysisFacilityModule.Singleton.DisableContainerEditingMode(invalidMap, progressorSource.Progressor);
                }
            }               
        }
        #endregion

        #region Event Listeners Init/Refresh

        /// <summary>
        /// Unsubscribes and forgets every row created token. The work is queued without being
        /// awaited, so this method returns before the list is cleared, and the catch sees only
        /// exceptions raised while queuing, not those raised inside the lambda.
        /// </summary>
        private void CleanupCreateRowEventListener()
        {
            try
            {
                QueuedTask.Run(() =>
                {
                    // The token list is read and cleared on the queued worker thread, where the
                    // subscriptions are also added.
                    foreach (var token in _onRowCreatedEventsTokens)
                    {
                        RowCreatedEvent.Unsubscribe(token);
                    }

                    _onRowCreatedEventsTokens.Clear();
                });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.CleanupCreateRowEventListener exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.CleanupCreateRowEventListener exception ---");
            }
        }

        /// <summary>
        /// Unsubscribes and forgets every row deleted token on the worker thread; queuing behaves
        /// as in CleanupCreateRowEventListener.
        /// </summary>
        private void CleanUpDeleteRowEventListener()
        {
            try
            {
                QueuedTask.Run(() =>
                    {
                        foreach (var token in _onRowDeletedEventTokens)
                        {
                            RowDeletedEvent.Unsubscribe(token);
                        }

                        _onRowDeletedEventTokens.Clear();
                    });

            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.CleanUpDeleteRowEventListener exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.CleanUpDeleteRowEventListener exception ---");
            }
        }

        /// <summary>
        /// Releases both sets of row subscriptions; the application-level handlers stay registered.
        /// </summary>
        private void CleanUpRowEventListeners()
        {
            try
            {
                CleanupCreateRowEventListener();
                CleanUpDeleteRowEventListener();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.CleanUpRowEventListeners exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.CleanUpRowEventListeners exception ---");
            }
        }

        /// <summary>
        /// Undoes everything the constructor registered, row subscriptions first.
        /// </summary>
        private void CleanUp()
        {
            try
            {
                CleanUpRowEventListeners();

                ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);

                ArcGISMapClosingEvents.Unsubscribe(OnMapClosing);

                // layer changed, removed, added
                ArcGIS.Desktop.Mapping.Events.MapMemberPropertiesChangedEvent.Unsubscribe(OnLayerChanged);
                ArcGIS.Desktop.Mapping.Events.LayersRemovedEvent.Unsubscribe(OnLayerRemoved);
                ArcGIS.Desktop.Mapping.Events.LayersAddedEvent.Unsubscribe(OnLayerAdded);
                ArcGIS.Desktop.Editing.Events.EditCompletedEvent.Unsubscribe(OnEditsDiscarded);
                ArcGIS.Desktop.Mapping.Events.MapPropertyChangedEvent.Unsubscribe(OnMapPropertiesChanged);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.CleanUp exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.CleanUp exception ---");
            }
        }

        /// <summary>
        /// Replaces the row created subscriptions with one subscription per feature class of the
        /// layers in the active container map, then shows the container editing state and checks
        /// its button. Nothing is subscribed, and the button is left as it is, when container
        /// editing is off for the map.
        /// </summary>
        private async Task ResetCreateRowEventListener(Map activeMap)
        {
            CleanupCreateRowEventListener();

            // Shared with the handlers, which compare the active container against this URI.
            _activeMapURI = activeMap.URI;

            if (NetworkAnalysisFacilityModule.Singleton.IsContainerEditingModeEnabled(activeMap.URI))
            {
                var layerPaths = await NetworkAnalysisFacilityModule.Singleton.GetContainerMapFeatureLayersAsync(this._activeMapURI);
                await QueuedTask.Run(() =>
                    {
                        foreach (var layerPath in layerPaths)
                        {
                            var layer = activeMap.FindLayer(layerPath, true);
                            if (layer != null)
                            {
                                FeatureClass featClass = null;
                                // A feature layer gives its own feature class; for a subtype group
                                // layer the class comes from its first sublayer.
                                if (layer is FeatureLayer)
                                {
                                    featClass = (layer as FeatureLayer).GetFeatureClass();
                                }
                                else if (layer is SubtypeGroupLayer)
                                {
                                    featClass = (((layer as SubtypeGroupLayer).Layers[0]) as FeatureLayer).GetFeatureClass();
                                }

                                // Layer paths that resolve to other layer types produce no feature
                                // class and are skipped.
                                if (featClass != null)
                                {
                                    _onRowCreatedEventsTokens.Add(RowCreatedEvent.Subscribe(OnRowCreated, featClass, false));
                                }
                            }
                        }
                    });

                // Activating this state, together with the checked button, reflects in the UI that
                // container editing is on for the now active map.
                FrameworkApplication.State.Activate("esri_networkanalysis_utility_active_container_state");
                var cmd = FrameworkApplication.GetPlugInWrapper("esri_networkanalysis_utility_Container_EditMode_Btn", true);
                cmd.Checked = true;
            }
        }

        /// <summary>
        /// Replaces the row deleted subscriptions with one subscription per feature class of the
        /// utility network feature layers in the map. Unlike the create listeners, this does not
        /// depend on container editing mode, so deletes of the container are noticed whenever such
        /// layers exist.
        /// </summary>
        private async Task ResetDeleteRowEventListener(Map activeMap)
        {
            CleanUpDeleteRowEventListener();
            _activeMapURI = activeMap.URI;
            // The empty string is passed as the second argument to the module's lookup.
            var layerPaths = await NetworkAnalysisFacilityModule.Singleton.GetUtilityNetworkFeatureLayersAsync(activeMap.URI, string.Empty);
            await QueuedTask.Run(() =>
            {
                foreach (var layerPath in layerPaths)
                {
                    var layer = activeMap.FindLayer(layerPath, true);
                    if (layer != null)
                    {
                        FeatureClass featClass = null;
                        if (layer is FeatureLayer)
                        {
                            featClass = (layer as FeatureLayer).GetFeatureClass();
                        }
                        else if (layer is SubtypeGroupLayer)
                        {
                            featClass = (((layer as SubtypeGroupLayer).Layers[0]) as FeatureLayer).GetFeatureClass();
                        }

                        if (featClass != null)
                        {
                            // The tokens are kept so that the next reset or CleanUp can release
                            // them.
                            _onRowDeletedEventTokens.Add(RowDeletedEvent.Subscribe(OnRowDeleted, featClass, false));
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Looks up the map for the stored URI and rebuilds the create listeners and then the
        /// delete listeners; it does nothing when no map has that URI. As an async void method,
        /// callers cannot await it, and its failures only reach the trace.
        /// </summary>
        private async void ResetRowEventListeners()
        {
            try
            {
                var activeMap = NetworkAnalysisFacilityModule.MappingInternal.FindMap(_activeMapURI);
                if (activeMap == null)
                    return;

                // The create listeners are rebuilt first, and the delete listeners are rebuilt
                // only after that finishes.
                await ResetCreateRowEventListener(activeMap);
                await ResetDeleteRowEventListener(activeMap);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.ResetRowEventListeners exception ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- NetworkAnalysisFacilityContext.ResetRowEventListeners exception ---");
            }
        }

        #endregion
    }
}
