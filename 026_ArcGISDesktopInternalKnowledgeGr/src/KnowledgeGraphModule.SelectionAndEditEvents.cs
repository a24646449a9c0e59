/*
 * Handles knowledge graph events for the table of contents, map selection and completed edits, and
 * provides static entry points that forward link chart commands to the module's Current instance.
 * Each handler first checks cheap conditions on the calling thread, then does data-connection and
 * service work inside QueuedTask.Run, where most exceptions are swallowed. Link charts come from
 * the shared _linkCharts dictionary, which is read only under _linkChartLock and copied to a list
 * before any per-chart work. The filtered find-path helpers turn errors other than cancellation
 * into a message tuple, while cancellation still reaches the caller.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        /// <summary>
        /// Acts only when an active map view exists and the TOC has exactly one selected layer that
        /// is a KnowledgeGraphLayer; any other selection returns without doing anything. The method
        /// is async void, so callers cannot await it or observe its failures.
        /// </summary>
        private async void SelectedLayersChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (MappingModule.ActiveMapViewInternal == null || MappingModule.ActiveTOC == null || MappingModule.ActiveTOC.SelectedLayers == null || MappingModule.ActiveTOC.SelectedLayers.Count != 1)
                return;

            var selectedLayers = MappingModule.ActiveTOC.SelectedLayers;
            var knowledgeGraphLayer = selectedLayers[0];
            if (!(knowledgeGraphLayer is KnowledgeGraphLayer))
                return;

            // Refreshes the cached server-compatibility, portal-access and ArcGIS-managed state
            // from the layer's data connection on the MCT. Any failure is ignored, so the layout
            // sync below still runs.
            await QueuedTask.Run(() =>
            {
                try
                {
                    var dcon = (knowledgeGraphLayer as MapMember)?.GetDataConnection();
                    if (dcon is not null)
                    {
                        UpdateAndGetServerCompatibleState(dcon);
                        UpdateAndGetCanAccessAssociatedPortalFromLayerDataConnection(dcon);
                        UpdateIsArcGisManaged(dcon.GetWorkspaceConnectionFromKGDataConnection());
                    }
                }
                catch (Exception)
                {
                    //ignore
                }
            });

            // This step runs only after the background refresh completes. For a layer in a link
            // chart map, passing true lets the matching layout become the module's
            // ActiveLinkChartLayout.
            var map = (knowledgeGraphLayer as MapMember).Map;
            if (map?.MapType == MapType.LinkChart)
            {
                var lc = GetLinkChart(knowledgeGraphLayer as KnowledgeGraphLayer);
                UpdateActiveLayout(lc, true);
            }
        }

        /// <summary>
        /// Looks in LinkChartLayouts for an entry whose algorithm matches the chart's active
        /// layout. If one is found and either no layout is active yet or the active one uses
        /// another algorithm, the chart's LayoutParameters are rewritten from that entry and it may
        /// become active. Every other case, including no match or the same algorithm, falls through
        /// to UpdateLinkChartLayoutStates.
        /// </summary>
        private void UpdateActiveLayout(LinkChart linkChart, bool setActiveLayout)
        {
            // The null-coalescing makes a null chart count as invalid, so both null and invalid
            // charts are ignored.
            if (!(linkChart?.IsValid() ?? false))
                return;

            var layout = LinkChartLayouts.Values.FirstOrDefault((ll) =>
             {
                 return ll.LayoutAlgorithm == linkChart.ActiveLayout.Algorithm;
             });

            if (layout != null)
            {
                if (ActiveLinkChartLayout != null && ActiveLinkChartLayout.LayoutAlgorithm != linkChart.ActiveLayout.Algorithm)
                {//switching
                    // Non-empty parameters are converted to a PropertySet and serialized with
                    // CartoXSerializer. An empty parameter collection stores an empty string
                    // instead of a serialized empty set.
                    if (layout.Parameters.Count > 0)
                    {
                        var ps = ArcGIS.Core.Internal.CIM.PropertySet.ToPropertySet(layout.Parameters);
                        linkChart.LayoutParameters = CartoXSerializer.SerializeObject(ps);
                    }
                    else
                    {
                        linkChart.LayoutParameters = "";
                    }

                    if (setActiveLayout)
                        ActiveLinkChartLayout = layout;
                    return;
                }
                else if (ActiveLinkChartLayout == null)
                {//initialising  the first layout
                    // Uses the same serialization rule as the switching branch, for the first
                    // layout chosen while no layout is active.
                    if (layout.Parameters.Count > 0)
                    {
                        var ps = ArcGIS.Core.Internal.CIM.PropertySet.ToPropertySet(layout.Parameters);
                        linkChart.LayoutParameters = CartoXSerializer.SerializeObject(ps);
                    }
                    else
                    {
                        linkChart.LayoutParameters = "";
                    }

                    if (setActiveLayout)
                        ActiveLinkChartLayout = layout;
                    return;
                }
            }

            // it is the same algorithm so just updae the palyour settuype
            UpdateLinkChartLayoutStates();
        }

        /// <summary>
        /// Pushes pending link chart state to KnowledgeLinkChartService. Charts flagged
        /// UpdateNeeded are copied out under _linkChartLock, so the service calls below never run
        /// while the lock is held.
        /// </summary>
        private async void UpdateLinkCharts()
        {
            await QueuedTask.Run(() =>
            {
                var powered = new List<LinkChart>();
                lock (_linkChartLock)
                {
                    foreach (var kv in _linkCharts)
                    {
                        if (kv.Value.UpdateNeeded)
                            powered.Add(kv.Value);
                    }
                }

                foreach (var lc in powered)
                {
                    // The flag is checked again because it can change between taking the snapshot
                    // and reaching this chart.
                    if (lc.UpdateNeeded)
                    {
                        var lcr = lc.ToLinkChartStruct();
                        // The try covers a single chart, so a failing update is swallowed and the
                        // loop moves on to the next chart.
                        try
                        {
                            var lcrToUpdate = lcr;
                            // The service reports two flags. A topology change triggers
                            // NotifyTopologyUpdate, and a save to CIM triggers a redraw of every
                            // view of the displayed link chart map whose URI equals the struct's
                            // mapPath.
                            KnowledgeLinkChartService.Update(ref lcrToUpdate, out bool savedToCim, out bool topologyUpdated);
                            if (topologyUpdated)
                                lc.NotifyTopologyUpdate();

                            if (savedToCim)
                            {
                                var lcm = Utilities.Safe(GetLoadedDisplayedMaps(new HashSet<MapType>() { MapType.LinkChart }, false).Where(m => m.URI == lcr.mapPath))?.FirstOrDefault();

                                // If the chart has no loaded, displayed map, no redraw is needed
                                // and the loop continues with the next chart.
                                if (lcm == null)
                                    continue;

                                var mapviews = Utilities.Safe(MappingInternal.GetMapViews(lcm));

                                foreach (var mapview in mapviews)
                                {
                                    mapview.Redraw(true);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Shows or hides the root node overlay to match linkChart.DisplayRootNodes, with no
        /// progressor. It returns silently when the view, its internal view, or a valid chart is
        /// missing.
        /// </summary>
        private async void ToggleRootNodesOverlay(LinkChart linkChart, MapView mapView)
        {
            if (mapView == null)
                return;

            if (mapView.MapViewInternal == null)
                return;

            if (!(linkChart?.IsValid() ?? false))
                return;

            if (linkChart.DisplayRootNodes)
            {
                await ShowRootNodesAsync(mapView.MapViewInternal, linkChart, Progressor.None);
            }
            else
            {
                await HideRootNodesAsync(mapView.MapViewInternal, linkChart, Progressor.None);
            }

        }

        /// <summary>
        /// Keeps the at-least-two-selection state in step with the selection count for any map,
        /// then branches. A link chart map only updates the single-entity state. Any other map
        /// propagates its knowledge graph selection into the link charts linked to it.
        /// </summary>
        private async void OnSelectionChanged(MapSelectionChangedEventArgs obj)
        {
            // A null event or null selection compares as false here, so the state is deactivated.
            if (obj?.Selection?.Count >= 2)
                ArcGIS.Desktop.Framework.FrameworkApplication.State.Activate(@"esri_knowledgeGraph_activeMapView_hasAtLeastTwoSelectionState");
            else
                ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate(@"esri_knowledgeGraph_activeMapView_hasAtLeastTwoSelectionState");

            if (obj?.Map == null)
                return;

            if (obj.Map.MapType == MapType.LinkChart)
            {
                var isCreateRelationshipActive = false;
                // The service is queried only when the map has exactly one selected feature. Any
                // other count leaves the flag false, which deactivates the state.
                if (obj.Map.SelectionCount == 1)
                {
                    await QueuedTask.Run(() =>
                    {
                        var kgl = GetActiveKnowledgeGraphLayer();
                        if (kgl is not null)
                        {
                            string[] names = null;
                            string[] uuids = null;
                            long[] objClassIDs = null;
                            long[] rootObjIDs = null;
                            try
                            {
                                // Fetches names, ids, class ids and root ids for the selected OIDs
                                // of the active knowledge graph layer. If this throws, the arrays
                                // stay null and the check below fails.
                                KnowledgeGraphService.GetAllNamesOIDsFromKGLayer(Project.Current.ID, kgl.URI,
                                    kgl.GetDataConnection().ToXml(),
                                    selectedOIDsOnly: true,
                                    ref names, ref uuids, ref objClassIDs, ref rootObjIDs);
                            }
                            catch { }

                            // The state is switched on only when exactly two class ids are
                            // returned and the first of them equals 1.
                            if (objClassIDs != null && objClassIDs.Length == 2 && objClassIDs[0] == 1)//entity were selected
                            {
                                isCreateRelationshipActive = true;
                            }
                        }
                    });
                }
                if (isCreateRelationshipActive)
                    ArcGIS.Desktop.Framework.FrameworkApplication.State.Activate(KnowledgeGraphConstants.LinkChartSingleEntitySelectedState);
                else
                    ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.LinkChartSingleEntitySelectedState);

                return;
            }

            // Maps each service URI to the knowledge graph layers that use it. Only layers with a
            // CIMKnowledgeGraphDataConnection and a non-empty service URI are added.
            var serviceURIsAndKGLayers = new Dictionary<string, HashSet<KnowledgeGraphLayer>>();

            var kgls = Utilities.Safe(obj.Map.GetLayersAsFlattenedList()?.OfType<KnowledgeGraphLayer>());
            foreach (var kgl in kgls)
            {
                // Each layer's data connection is read on the MCT, one layer after another. A
                // layer whose connection is not a knowledge graph connection yields null and is
                // skipped.
                var dcon = await QueuedTask.Run(() => kgl?.GetDataConnection()) as CIMKnowledgeGraphDataConnection;
                if (dcon == null)
                    continue;

                var serviceURI = dcon.GetServiceURIFromDataConnection();
                if (serviceURI == null || serviceURI.IsEmpty())
                    continue;

                serviceURIsAndKGLayers.AddOrUpdate(serviceURI, kgl);
            }

            // Propagation is handed to a DelayedInvoker created with 200. Only matched link charts
            // with DynamicSelection enabled receive the selection.
            await new DelayedInvoker(200).Invoke(() =>
            {
                //go through the service uris - they might be many for a map with multiple layers from a single source
                foreach (var kv in serviceURIsAndKGLayers)
                {
                    var serviceURI = kv.Key;
                    var kgls = kv.Value;

                    //query link charts for a match on ServiceURI
                    var linkcharts = GetAssociatedLinkCharts(new HashSet<string>() { serviceURI });

                    //for each link chart that matched the serviceURI
                    foreach (var lc in linkcharts)
                    {
                        if (lc == null || !lc.DynamicSelection)
                            continue;

                        // Each matching chart gets its own ProgressorSource carrying the
                        // propagating-selection message, and its progressor is passed to the
                        // propagation call.
                        using (ProgressorSource ps = new ProgressorSource(LinkChartRes.PropagatingSelectionToLinkChartProgressor, true))
                        {
                            PropagateSelectionToLinkChartFromKGLsAsync(lc, ps.Progressor, kgls);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Turns an edit completion into work: refresh root node overlays, invalidate centralities
        /// (Undo only), mark the project dirty, and record created and deleted OIDs for members
        /// inside a KnowledgeGraphLayer. Classification runs on the caller's thread. If nothing is
        /// needed, a completed task is returned at once; otherwise the work runs on the MCT with
        /// errors swallowed.
        /// </summary>
        private Task OnEditCompleted(EditCompletedEventArgs args)
        {
            var updateRoots = false;
            // Discard, Save and Undo always refresh roots. An Operation completion does so only
            // when link chart members were modified, invalidated or deleted.
            if (args.CompletedType == EditCompletedType.Discard || args.CompletedType == EditCompletedType.Save || args.CompletedType == EditCompletedType.Undo)
                updateRoots = true;

            var invalidateCentralities = args.CompletedType == EditCompletedType.Undo;
            var set_project_dirty = false;
            var kgCreates = new List<Tuple<MapMember, List<long>>>();
            var kgDeletes = new List<Tuple<MapMember, List<long>>>();

            foreach (var kv in args.Creates.ToDictionary())
            {
                var member = kv.Key;
                // Only layers or standalone tables whose container is a KnowledgeGraphLayer are
                // tracked. A create inside a link chart map also marks the project dirty.
                if (!(member is Layer layer && layer.Container is KnowledgeGraphLayer) &&
                    !(member is StandaloneTable table && table.Container is KnowledgeGraphLayer))
                    continue;

                kgCreates.Add(Tuple.Create(member, kv.Value));
                if (member.Map.MapType == MapType.LinkChart)
                    set_project_dirty = true;
            }

            // The modifies scan can only set both flags to true, so it is skipped once both
            // already are.
            if (!set_project_dirty || !updateRoots)
            {
                foreach (var kv in args.Modifies.ToDictionary())
                {
                    if (kv.Key.Map.MapType == MapType.LinkChart)
                    {
                        set_project_dirty = true;
                        updateRoots = true;
                        break;
                    }
                }
            }

            // A link chart member in InvalidateAllMembers requests a root refresh but does not
            // mark the project dirty.
            if (!updateRoots)
            {
                foreach (var member in args.InvalidateAllMembers)
                {
                    if (member.Map.MapType == MapType.LinkChart)
                    {
                        updateRoots = true;
                        break;
                    }
                }
            }

            // Deletes are always scanned, even when both flags are already set, because their OIDs
            // are needed for the id-set update.
            foreach (var kv in args.Deletes.ToDictionary())
            {
                var member = kv.Key;
                if (!(member is Layer layer && layer.Container is KnowledgeGraphLayer) &&
                    !(member is StandaloneTable table && table.Container is KnowledgeGraphLayer))
                    continue;

                kgDeletes.Add(Tuple.Create(member, kv.Value));
                if (member.Map.MapType == MapType.LinkChart)
                {
                    set_project_dirty = true;
                    updateRoots = true;
                }
            }

            var lcsForUpdateRoots = new List<LinkChart>();
            if (updateRoots)
            {
                // With no members listed, every registered chart that has root nodes is refreshed.
                // Otherwise only charts whose map path matches a link chart layer among the
                // members are refreshed. Charts with no root node OIDs are skipped in both cases.
                if (args.Members.IsEmpty())
                {
                    lock (_linkChartLock)
                    {
                        foreach (var kv in _linkCharts)
                        {
                            if (!kv.Value.RootNodeOIDs.IsEmpty())
                                lcsForUpdateRoots.Add(kv.Value);
                        }
                    }
                }
                else
                {
                    var mapPaths = new HashSet<string>();
                    foreach (var member in args.Members)
                    {
                        if (member is Layer layer && layer.Map != null && layer.Map.MapType == MapType.LinkChart)
                            mapPaths.Add(layer.Map.URI);
                    }

                    foreach (var mapPath in mapPaths)
                    {
                        var lc = GetLinkChartByMapPath(mapPath);
                        if (lc != null && !lc.RootNodeOIDs.IsEmpty())
                            lcsForUpdateRoots.Add(lc);
                    }
                }
            }

            // An Operation completion also starts UpdateLinkCharts, which runs on its own and is
            // not part of the task returned below.
            if (args.CompletedType == EditCompletedType.Operation)
                UpdateLinkCharts();

            // For example, a Save with no knowledge graph creates or deletes and no link charts
            // holding root nodes returns here without queuing any work.
            if (kgCreates.IsEmpty() && kgDeletes.IsEmpty() && lcsForUpdateRoots.IsEmpty() && !set_project_dirty && !invalidateCentralities)
                return Task.FromResult(0);

            return QueuedTask.Run(() =>
            {
                try
                {
                    // After an Undo, every registered chart gets a topology notification. The
                    // charts are snapshotted under the lock first.
                    if (invalidateCentralities)
                    {
                        List<LinkChart> linkCharts;
                        lock (_linkChartLock)
                        {
                            linkCharts = _linkCharts.Values.ToList();
                        }

                        foreach (var lc in linkCharts)
                            lc.NotifyTopologyUpdate();
                    }

                    foreach (var lc in lcsForUpdateRoots)
                        UpdateRootNodesOverlay(lc);

                    IKnowledgeGraphIdSetInterop createdIdSets = null;
                    IKnowledgeGraphIdSetInterop deletedIdSets = null;

                    // Creates inside link chart maps are skipped here. Only members whose data
                    // connection is a CIMKnowledgeGraphTableDataConnection add their OIDs, keyed
                    // by member URI, to an id set that is created on first use.
                    foreach (var create in kgCreates)
                    {
                        var member = create.Item1;
                        if (member.Map.MapType == MapType.LinkChart)
                            continue;

                        CIMDataConnection dcon = null;
                        if (member is FeatureLayer featureLayer)
                            dcon = featureLayer.GetDataConnection();
                        else if (member is StandaloneTable table)
                            dcon = table.GetDataConnection();

                        if (dcon is CIMKnowledgeGraphTableDataConnection)
                        {
                            if (createdIdSets == null)
                                createdIdSets = MappingModule.Current.MapAuthoringService.CreateKnowledgeGraphIdSetInterop();
                            createdIdSets.PutInclusionSet(member.URI, create.Item2.ToArray());
                        }
                    }

                    // Deletes follow the same rules as creates and fill a separate id set.
                    foreach (var delete in kgDeletes)
                    {
                        var member = delete.Item1;
                        if (member.Map.MapType == MapType.LinkChart)
                            continue;

                        CIMDataConnection dcon = null;
                        if (member is FeatureLayer featureLayer)
                            dcon = featureLayer.GetDataConnection();
                        else if (member is StandaloneTable table)
                            dcon = table.GetDataConnection();

                        if (dcon is CIMKnowledgeGraphTableDataConnection)
                        {
                            if (deletedIdSets == null)
                                deletedIdSets = MappingModule.Current.MapAuthoringService.CreateKnowledgeGraphIdSetInterop();
                            deletedIdSets.PutInclusionSet(member.URI, delete.Item2.ToArray());
                        }
                    }

                    // If any id set was built, it goes to the service, and SetDirty is not called.
                    // Only when neither set exists does a dirty flag fall back to SetDirty; for
                    // example, a create confined to a link chart map reaches SetDirty this way.
                    if (createdIdSets != null || deletedIdSets != null)
                        KnowledgeGraphService.UpdateLayerIdSets(Project.Current.ID, createdIdSets, deletedIdSets);
                    else if (set_project_dirty)
                        Project.Current.SetDirty(true);

                    // An Undo also asks the link chart service to save link chart data to CIM,
                    // passing null and a default LinkChartRef.
                    if (args.CompletedType == EditCompletedType.Undo)
                        KnowledgeLinkChartService?.SaveLinkChartDataToCIM(Project.Current.ID, null, default(LinkChartRef), true);
                }
                catch
                {
                }
            });
        }


        /// <summary>
        /// This wrapper and the three below forward to Current.ChangeLinkChartSymbolAsync and
        /// differ only in the symbol or text action they pass.
        /// </summary>
        internal static async Task IncreaseSymbolSizeLinkChartMapAsync()
        {
            await Current.ChangeLinkChartSymbolAsync(SymbolActionOnLinkChart.IncreaseSymbolSize);
        }

        internal static async Task DecreaseSymbolSizeLinkChartMapAsync()
        {
            await Current.ChangeLinkChartSymbolAsync(SymbolActionOnLinkChart.DecreaseSymbolSize);
        }

        internal static async Task IncreaseLabelSizeLinkChartMapAsync()
        {
            await Current.ChangeLinkChartSymbolAsync(SymbolActionOnLinkChart.IncreaseTextSize);
        }

        internal static async Task DecreaseLabelSizeLinkChartMapAsync()
        {
            await Current.ChangeLinkChartSymbolAsync(SymbolActionOnLinkChart.DecreaseTextSize);
        }

        /// <summary>
        /// Returns without doing anything when no expand pane view model is available. Otherwise,
        /// on the UI thread, it activates the pane and queries relationship counts for the active
        /// knowledge graph layer.
        /// </summary>
        internal static async Task ExpandLinkChartByRelationshipAsync()
        {
            var vm = GetExpandPaneViewModel();
            if (vm == null)
                return;

            await Utilities.ThreadHelper.RunOnUIThread(() =>
            {
                vm.Activate(false);
                vm.QueryRelationshipCounts(GetActiveKnowledgeGraphLayer());
            });
        }

        /// <summary>
        /// Forwards to ExpandLinkChartAsync with FindBetween, passing a null list of relationship
        /// type names through as is. The next three wrappers differ only in the ExpansionKind they
        /// pass.
        /// </summary>
        internal static async Task FindBetweenLinkChartMapAsync(List<string> relationshipTypeNames = null)
        {
            await Current.ExpandLinkChartAsync(relationshipTypeNames, KnowledgeGraphModule.ExpansionKind.FindBetween);
        }

        internal static async Task SelectBetweenLinkChartMapAsync(List<string> relationshipTypeNames = null)
        {
            await Current.ExpandLinkChartAsync(relationshipTypeNames, KnowledgeGraphModule.ExpansionKind.SelectBetween);
        }

        internal static async Task ExpandLinkChartMapAsync(List<string> relationshipTypeNames = null)
        {
            await Current.ExpandLinkChartAsync(relationshipTypeNames, KnowledgeGraphModule.ExpansionKind.Expand);
        }

        internal static async Task ConnectLinkChartMapAsync(List<string> relationshipTypeNames = null)
        {
            await Current.ExpandLinkChartAsync(relationshipTypeNames, KnowledgeGraphModule.ExpansionKind.Connect);
        }

        /// <summary>
        /// Runs the same path search as FindPathAsyncWithStats but discards the stats it returns.
        /// </summary>
        internal static async Task FindPathAsync()
        {
            await FindPathAsyncWithStats();
        }

        /// <summary>
        /// Passes whatever GetActiveKnowledgeGraphLayer returns straight to DoFindPathAsync.
        /// </summary>
        internal static async Task<FindPathsStats> FindPathAsyncWithStats()
        {
            var kgl = GetActiveKnowledgeGraphLayer();
            return await Current.DoFindPathAsync(kgl);
        }

        /// <summary>
        /// Runs filtered find paths into an existing link chart, using the active knowledge graph
        /// layer. Cancellation is rethrown. Any other exception becomes (null, message, null), with
        /// fixed fallback text when the exception message is empty.
        /// </summary>
        internal static async Task<(FindPathsStats stats, string message, AllPaths? allPaths)> FilteredFindPathAsync(LinkChart linkChart,
            CIMFilteredFindPathsConfiguration ffpConfig, bool canUseOriginsAsTreeRoots, bool previewOnly, PreviewInfo preview = null)
        {
            try
            {
                var kgl = GetActiveKnowledgeGraphLayer();
                return await Current.DoFilteredFindPathAsync(linkChart, kgl, null, null, ffpConfig, canUseOriginsAsTreeRoots, previewOnly, preview);
            }
            catch (System.OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                var msg = string.IsNullOrEmpty(e.Message) ? "An error occured" : e.Message;
                return (null, msg, null);
            }
        }

        /// <summary>
        /// Has the same error contract as FilteredFindPathAsync. It passes serviceURI and
        /// linkChartMapPathForStyle in place of a link chart and layer, which are both null here.
        /// </summary>
        internal static async Task<(FindPathsStats stats, string message, AllPaths? allPaths)> FilteredFindPathToNewLinkChartAsync(string serviceURI,
            string linkChartMapPathForStyle, CIMFilteredFindPathsConfiguration ffpConfig,
            bool canUseOriginsAsTreeRoots, bool previewOnly, PreviewInfo preview = null)
        {
            try
            {
                return await Current.DoFilteredFindPathAsync(null, null,
                    serviceURI, linkChartMapPathForStyle, ffpConfig, canUseOriginsAsTreeRoots, previewOnly, preview);
            }
            catch (System.OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                var msg = string.IsNullOrEmpty(e.Message) ? "An error occured" : e.Message;
                return (null, msg, null);
            }
        }

        /// <summary>
        /// Joins serialized filters with single spaces. The first filter is serialized with true
        /// and every later one with false. For example, three filters give "A B C", where A comes
        /// from SerializePropertyFilter(f1, true). An empty sequence returns an empty string.
        /// </summary>
        internal static string SerializePropertyFilters(IEnumerable<PropertyFilterInfoModel> propertyFilters)
        {
            var s = "";
            var first = true;
            foreach (var filter in propertyFilters)
            {
                if (!first)
                    s += ' ';

                s += SerializePropertyFilter(filter, first);
                first = false;
            }
            return s;
        }

    }
}
