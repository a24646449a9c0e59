using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Views;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Search;
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using yWorks.Controls;
using yWorks.Graph.LabelModels;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        internal static void SetActiveLinkChartRootNodes(KnowledgeGraphLayer layer, long[] selection)
        {
            if (layer == null)
                return;

            // Access to the link chart table is serialized. A layer with no registered link chart
            // is silently ignored.
            lock (_linkChartLock)
            {
                if (Current._linkCharts.TryGetValue(layer.URI, out LinkChart lc))
                {
                    lc.SetRootNodes(selection);
                }
            }
        }

        #region createnewlinkchart
        internal async Task<Map> CreateLinkChartMapAsync(LinkChart linkChart)
        {
            // The project is searched first. Only a non-blank path is then opened from file or
            // database, so the result is null when neither succeeds.
            Map LinkChartMap = MappingInternal.FindMap(linkChart.MapPath);  // Search project for map
            if (LinkChartMap == null && !string.IsNullOrWhiteSpace(linkChart.MapPath))
            {
                LinkChartMap = await MappingInternal.GetMapAsync(linkChart.MapPath); // open map from file or database
            }
            return LinkChartMap;
        }

        internal async Task AddToLinkChartAsync()
        {
             await AddToLinkChart(ClickedFrom.ContextMenu);
        }

        internal async Task AddToLinkChartAsync(string linkChartMapPathForStyle)
        {
            await AddToLinkChart(ClickedFrom.ContextMenu, null, false, linkChartMapPathForStyle);
        }

        internal static void ConvertSelectionToLinkChartSelection(Dictionary<string, List<long>> selByType,
                                                             out bool addByType, out List<string> lTypeNames, out List<long> lOIDs)
        {
            // Both outputs are always assigned. An empty selByType gives empty lists and addByType
            // false.
            lTypeNames = [];
            lOIDs = [];

            addByType = false;
            foreach (var pair in selByType)
            {
                // Once any type has an empty OID list, addByType stays true and the whole
                // selection is added by type, even types that do list OIDs.
                if (!addByType)
                    addByType = pair.Value != null && pair.Value.Count == 0;

                lTypeNames.Add(pair.Key);
                // Each type contributes its OID count followed by its OIDs, all in one flat list
                // indexed by type order. For example, {A: [5, 7], B: []} gives type names [A, B]
                // and OIDs [2, 5, 7, 0].
                lOIDs.Add(pair.Value.Count); //The link chart wants the OID count before the OIDs
                lOIDs.AddRange(pair.Value);
            }
        }
        internal static bool GetIsLinkChartGeographicLayout(KnowledgeLinkChartLayoutAlgorithm layoutAlgorithm) => layoutAlgorithm == KnowledgeLinkChartLayoutAlgorithm.Geographic;
        /// <summary>
        /// Histogram layouts count as chronological here.
        /// </summary>
        internal static bool GetIsLinkChartChronologicalLayout(KnowledgeLinkChartLayoutAlgorithm layoutAlgorithm) => layoutAlgorithm == KnowledgeLinkChartLayoutAlgorithm.Chronological || layoutAlgorithm == KnowledgeLinkChartLayoutAlgorithm.Histogram;

        /// <summary>
        /// Add to a NEW link chart.  This is primarily used from the Explorer and Context Menu.
        /// </summary>
        /// <param name="clickedFrom"></param>
        internal async Task AddToLinkChart(ClickedFrom clickedFrom, List<Item> selectedItems = null, bool forDetailsView = false, string linkChartMapPathForStyle = "")
        {
            NamedObjectSelection namedObjectSelection;
            // Only the details view path checks for a missing selection before use.
            if (forDetailsView)
            {
                namedObjectSelection = GetNamedObjectSelectionDetailsView();
                if (namedObjectSelection == null)
                    return;
            }
            else
                namedObjectSelection = await GetNamedObjectSelection(clickedFrom, selectedItems);

            Dictionary<string, List<long>> selByType = namedObjectSelection.SelectionByType;
            ConvertSelectionToLinkChartSelection(selByType, out bool addByType, out List<string> lTypeNames, out List<long> lOIDs);

            var connectionProperties = namedObjectSelection.DataConnection;
            string serviceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(connectionProperties);
            // When the selection's data connection yields no URI, the active knowledge graph
            // service is used. If that is empty too, nothing is created.
            if(string.IsNullOrEmpty(serviceURI))
            {
                serviceURI = await GetActiveKnowledgeGraphServiceURI(clickedFrom);
                if (string.IsNullOrEmpty(serviceURI))
                    return;
            }

            await AddToNewLinkChart_Explicit(serviceURI, addByType, lTypeNames.ToArray(), lOIDs.ToArray(), linkChartMapPathForStyle);
        }

        internal static void SetMapDefinitionInternal_NotUndoable(ArcGIS.Desktop.Mapping.Map map, CIMMap updatedMap, MapUpdateHint updateHint)
        {
            // This sends a one-element update for the current project's map directly to the
            // mapping module.
            MappingModule.Current.UpdateMapDefinitions(ArcGIS.Desktop.Core.Project.Current.GetID(), [map.URI], [updatedMap], [updateHint], CIMPayloadFormat.kDEFAULT);
        }

        /// <summary>
        /// Add to a NEW link chart.  This is primarily used from the Explorer and Context Menu.
        /// </summary>
        /// <param name="serviceURI"></param>
        /// <param name="addByType">should the selection be added by type</param>
        /// <param name="typeNames">the names of the types</param>
        /// <param name="OIDs">if adding by objects, this the oids to add by type. Indexed by typeNames</param>
        internal async Task AddToNewLinkChart_Explicit_Internal(string cmdName, ProgressDialog progressDialog, CancelableProgressorSource cps, 
                                                                string serviceURI, bool addByType, string[] typeNames, long[] OIDs, string linkChartMapPathForStyle = "")
        {
            // This is assigned inside the callback on the worker thread and read after QueuedTask
            // completes. It stays null if the callback never ran, and then nothing is opened.
            Map linkChartMap = null;
            if (string.IsNullOrEmpty(serviceURI))
                throw new Exception("null or empty service URI");

            // perform the actual opening, i.e. creating new window in a worker thread
            await QueuedTask.Run(async () =>
            {
                // draw the KG
                LinkChart newlinkChart = await CreateNewLinkChartAfterAsync(
                    null, serviceURI, linkChartMapPathForStyle,
                    async (linkChart, linkChartGraph, kgLayer, map) =>
                    {
                        linkChartMap = map;

                        // switch display to link chart tab
                        await FrameworkApplication.GetAfterIdle(DispatcherPriority.Normal);

                        SwitchViewToLinkcChart(map, kgLayer, cps.Progressor, out LinkChartView lkView);
                        // Progress reaches 50 after switching to the view and 70 after the results
                        // are shown.
                        cps.Progressor.Value = 50;

                        if (!addByType) // adding by object
                        {
                            //visualize the oids by selection
                            await cps.Progressor.ShowAfterAsync(LinkChartRes.ShowingRootObj + "(" + OIDs.Length + ")");
                            await lkView.Visualizer.ShowResultByOIDsAsync(kgLayer, typeNames, OIDs);
                        }
                        else // adding by type
                        {
                            //visualize the types
                            await cps.Progressor.ShowAfterAsync(LinkChartRes.ShowingRootObj + "(" + typeNames.Length + ")");
                            await lkView.Visualizer.ShowResultByTypeNamesAsync(kgLayer, typeNames);
                        }
                        cps.Progressor.Value = 70;

                        return 77;
                    });
            }, cps.Progressor);

            // The view is opened only after the worker-thread work has finished.
            await OpenLinkChartMapViewAndResetDefaultExtentAsync(linkChartMap);
        }

        /// <summary>
        /// New entry for create link chart from a service URI (like from a selection).  This is used by the Explorer (table of contents) and Context Menu
        /// This will open up the created link chart.
        /// </summary>
        /// <param name="serviceURI">service URI</param>
        /// <param name="addByType">do you want to add the selection/results by type?</param>
        /// <param name="typeNames">the table names to add.</param>
        /// <param name="OIDs">if !addByType, these are the ObjectIDs to add indexed by the typeName array.</param>
        internal async Task AddToNewLinkChart_Explicit(string serviceURI, bool addByType, string[] typeNames, long[] OIDs, string linkChartMapPathForStyle = "")
        {
            try
            {
                using (ProgressDialog progressDialog = new(LinkChartRes.OpeningLinkChartProgressor, LinkChartRes.CancelOpeningLinkChart, true))
                {
                    // Used for slow-running tasks that operate in a background thread and must be able to send progress information back to the main UI thread.
                    // It is using an override of CancelableProgressorSource which directly accepts the ProgressDialog.
                    using (var progSource = new CancelableProgressorSource(progressDialog))
                    {
                        await AddToNewLinkChart_Explicit_Internal(LinkChartRes.OpeningLinkChart, progressDialog, progSource, 
                            serviceURI, addByType, typeNames, OIDs, linkChartMapPathForStyle);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported through HandleCommandError and not rethrown, so callers
                // always see normal completion.
                HandleCommandError(ex, Properties.Resources.AddToLinkChart, "AddToNewLinkChart");
            }
        }

        /// <summary>
        /// Same as AddToNewLinkChart_Explicit but returns the Link Chart class. 
        /// </summary>
        /// <param name="serviceURI"></param>
        /// <returns></returns>
        internal async Task<LinkChart> CreateNewLinkChart(string serviceURI, string linkChartMapPathForStyle)
        {
            LinkChart linkChart = null;
            try
            {
                // dummy progress source, to satisfy CreateNewLinkChartAfterAsync (we are on worker thread, so not seeing progress bar)
                using (var progSource = new ProgressorSource(LinkChartRes.OpeningLinkChartProgressor, false))
                {
                    linkChart = await CreateNewLinkChart_Internal(progSource.Progressor, serviceURI, linkChartMapPathForStyle);
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and the method returns null.
                HandleCommandError(ex, Properties.Resources.CreateNewLinkChart, "CreateNewLinkChart");
            }
            return linkChart;
        }

        internal async Task<bool> ActivateLinkChartAsync(LinkChart linkChart)
        {
            // Stays false when the map can't be opened or an exception is reported below.
            var result = false;
            bool openLinkChartFound = false;
            // first see if the requested link chart is already open as a diagram in a map pane.
            try
            {
                foreach (var pane in FrameworkApplication.Panes)
                {
                    if (!(pane is MapPaneViewModel mapPane))
                        continue;
                    if (mapPane.MapView.MapURI == linkChart.MapPath)
                    {
                        openLinkChartFound = true;
                        // found it

                        if (!mapPane.MapView.IsReady)
                        {
                            // This task is created but not started, so awaiting it suspends until
                            // the ready handler calls Start. The wait ends only when a ready event
                            // for this link chart's URI arrives.
                            Task task = new(() => { });

                            // The delegate is declared as null first so the lambda can refer to
                            // itself and unsubscribe after its first match.
                            Action<LinkChartReadyEventArgs> waitForReadyEvent = null;
                            waitForReadyEvent = (LinkChartReadyEventArgs args) =>
                            {
                                // Ready events for other link charts are ignored, so they neither
                                // release the wait nor remove the handler.
                                if (args.LinkChart?.URI == linkChart.URI)
                                {
                                    LinkChartReadyEvent.Unsubscribe(waitForReadyEvent);
                                    result = true;
                                    task.Start();
                                }
                            };
                            // Subscribing before activating ensures that a ready event raised
                            // while the pane activates is not missed.
                            LinkChartReadyEvent.Subscribe(waitForReadyEvent);
                            pane.Activate();
                            await task;
                        }
                        else
                        {
                            pane.Activate();
                            result = true;
                        }
                        break;
                    }
                }

                // if a visible link chart isn't found, we need to open it up.
                if (!openLinkChartFound)
                {
                    // Reached only when no open map pane shows this link chart's map path.
                    var linkChartMap = await MappingModule.Internal.GetMapAsync(linkChart.MapPath);
                    if (linkChartMap != null)
                    {
                        await FrameworkApplication.Panes.CreateMapPaneAsync(linkChartMap);
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and the method returns whatever result held at the time of
                // the failure.
                HandleCommandError(ex, Properties.Resources.ActivateLinkChart, "ActivateLinkChart");
            }
            return result;
        }

        #region createnewlinkchart with service URI

        internal async Task<LinkChart> CreateNewLinkChart_Internal(Progressor progressor, string serviceURI, string linkChartMapPathForStyle)
        {
            LinkChart linkChart = null;
            Map linkChartMap = null;
            // perform the actual opening, i.e. creating new window in a worker thread
            if (string.IsNullOrEmpty(serviceURI))
                throw new Exception("null or empty service URI");

            await QueuedTask.Run(async () =>
            {
                (LinkChart, Map) res = await CreateNewLinkChart_Internal_ActualAsync(serviceURI, linkChartMapPathForStyle);
                linkChart = res.Item1;
                linkChartMap = res.Item2;
            }, progressor);

            // If creation returned no map, this does nothing and the returned link chart is null.
            await OpenLinkChartMapViewAndResetDefaultExtentAsync(linkChartMap);

            return linkChart;
        }

        static async Task OpenLinkChartMapViewAndResetDefaultExtentAsync(Map linkChartMap)
        {
            if (linkChartMap != null)
            {
                await linkChartMap.OpenViewAsync();
                // Invoke is synchronous, so the link chart tab is active before the default extent
                // is reset.
                Application.Current.Dispatcher.Invoke(
                                                () => { FrameworkApplication.ActivateTab("esri_knowledgeGraph_linkChart_Tab"); }, 
                                                DispatcherPriority.Background);
                await ResetDefaultExtentAsync(linkChartMap);
            }
        }
        #endregion
        #endregion

        #region link chart sync function

        internal async Task<(LinkChart, Map)> CreateNewLinkChart_Internal_ActualAsync(string serviceURI, string linkChartMapPathForStyle, 
            Func<LinkChart, Map, Task> postCreatePreSaveCIM = null)
        {
            // Must run on the worker thread. The catalog and link chart service calls below depend
            // on it.
            Utilities.ThreadHelper.EnsureWorkerThread();

            // must be called on MCT
            CatalogFindManager.FinishInitialization();

            // create the work - either from scratch or from existing map via a clone of its corresponding layout
            LinkChart linkChart;
            Map linkChartMap;
            if (string.IsNullOrEmpty(linkChartMapPathForStyle))
            {
                // create a completely new map
                linkChartMap = KnowledgeGraphModule.MappingInternal.CreateNewMap(MapViewingMode.Map, MapType.LinkChart);
                // Returns (null, null) with no link chart registered. Callers that open the map
                // then skip opening because the map is null.
                if (linkChartMap == null)
                {
                    //Messagebox has already shown. So far failure to create a map only happens if the project was created via "geodatabase" 
                    //templates ie starts with N
                    return (null, null);
                }

                // MakeLinkChartObject
                linkChart = MakeDefaultLinkChartObject(ArcGIS.Desktop.Core.Project.Current.GetID(), linkChartMap.URI, linkChartMap.Name, string.Empty, serviceURI);
                //create the structure
                LinkChartRef linkChartStruct = linkChart.ToLinkChartStruct();
                // The link chart must exist in the service before layers are added and it is
                // registered.
                KnowledgeLinkChartService.Create(ref linkChartStruct);

                // Change to a transparent background for the Link Chart Map
                Internal.Mapping.KG.LinkChartMap.ChangeLinkChartMapBackground(linkChartMap, null);

                // Add the knowledge graph layer
                Layer kgLayer = Internal.Mapping.KG.LinkChartMap.AddKGLayerToLinkChart(linkChartMap, serviceURI);

                // assign the URI
                linkChart.URI = kgLayer?.URI ?? string.Empty;

                // No longer "needs update" as no edits have been made to link chart
                linkChart.UpdateNeeded = false;

                // forceUpdate is false, so an existing entry for this layer URI is not replaced.
                AddLinkChart(kgLayer, linkChart, forceUpdate: false);
            }
            else
            {
                // find the corresponding link chart
                var sourceLinkChart = GetLinkChartByPath(linkChartMapPathForStyle);
                // A style path that isn't a known link chart stops creation before anything is
                // cloned.
                if (sourceLinkChart == null)
                    throw new Exception("Source Link Chart not found");

                var newLinkChartComps = await AddLinkChartFromExisting(sourceLinkChart.ToLinkChartStruct());
                linkChart = newLinkChartComps.Item1;
                linkChartMap = newLinkChartComps.Item2;

                // nothing to do here since we cloned the graph from an existing link chart mapview THAT
                // has already been laid out.  Simple actions like show root nodes and hide edges are all handled
                // because we cloned.  
            }


            // finish up
            if (postCreatePreSaveCIM != null)
                await postCreatePreSaveCIM(linkChart, linkChartMap);

                // save the residue back to the link chart, i.e. we are making the cim layer aware of everything
            //see how this happens in MapCIMSyncContributor.cs
            LinkChartRef linkChartRef = linkChart.ToLinkChartStruct();
            // The struct is rebuilt here rather than reused, so it reflects the state after the
            // callback.
            KnowledgeLinkChartService?.SaveLinkChartDataToCIM(CoreModule.CurrentProject.ID, linkChartMap.URI, linkChartRef);

            return (linkChart, linkChartMap);
        }
        internal Task SetShowRootNodesAsync(Map map, LinkChart linkChart, bool displayRootNodes, Progressor progressor)
        {
            // DisplayRootNodes is set before dispatching because MakeRootNodesOverlay checks it to
            // decide whether to draw. If it were not set, turning display on could draw nothing.
            linkChart.DisplayRootNodes = displayRootNodes;
            // When showing, a blank cached overlay graphic means it has never been drawn, so it is
            // made through the service. Otherwise the cached graphic is re-added.
            return displayRootNodes ? string.IsNullOrWhiteSpace(linkChart.RootNodesOverlayGraphic) ?
                 MakeRootNodesOverlayAsync(map, linkChart, progressor) : ShowRootNodesAsync(map, linkChart, progressor) :
                 HideRootNodesAsync(map, linkChart, progressor);
        }

        internal Task SetShowRootNodesAsync(MapViewInternal mapviewInternal, LinkChart linkChart, bool displayRootNodes, Progressor progressor)
        {
            linkChart.DisplayRootNodes = displayRootNodes;
            return displayRootNodes ? string.IsNullOrWhiteSpace(linkChart.RootNodesOverlayGraphic) ?
                 MakeRootNodesOverlayAsync(mapviewInternal, linkChart, progressor) : ShowRootNodesAsync(mapviewInternal, linkChart, progressor) :
                 HideRootNodesAsync(mapviewInternal, linkChart, progressor);
        }

        internal void SetShowRootNodes(MapViewInternal mapviewInternal, LinkChart linkChart, bool displayRootNodes)
        {
            // This is the synchronous variant and must be called on the worker thread. The async
            // overloads queue the same work there.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            linkChart.DisplayRootNodes = displayRootNodes;
            if (displayRootNodes)
            {
                if (string.IsNullOrWhiteSpace(linkChart.RootNodesOverlayGraphic))
                    MakeRootNodesOverlay([mapviewInternal], linkChart);
                else
                    ShowRootNodes([mapviewInternal], linkChart);
            }
            else
                HideRootNodes([mapviewInternal], linkChart);
        }

        /// <summary>
        /// hide the root nodes from display.
        /// </summary>
        /// <param name="mapViewInternal"></param>
        internal Task HideRootNodesAsync(MapViewInternal mapViewInternal, LinkChart linkChart, Progressor progressor)
        {
            return QueuedTask.Run(() => HideRootNodes([mapViewInternal], linkChart), progressor);
        }
        
        /// <summary>
        /// Hide the root nodes on each of the provided mapviews.
        /// </summary>
        /// <param name="mapViewInternals">Array of MapVeiwInternal objects to add root nodes to. Typically only one map view...but could be zero or 20ish</param>
        internal void HideRootNodes(IList<MapViewInternal> mapViewInternals, LinkChart linkChart)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            // A null or empty list is a no-op.
            if (mapViewInternals == null)
                return;

            if (mapViewInternals.IsEmpty())
                return;

            try
            {
                foreach (var mapView in mapViewInternals)
                {
                    // -1 means nothing to remove. The ID is reset after removal so a later show or
                    // hide doesn't remove the same index again.
                    var idx = linkChart.GetOverlayID(mapView.ViewerID);
                    if (idx > -1)
                    {
                        mapView.RemoveOverlayGraphic(idx);
                        linkChart.SetOverlayID(mapView.ViewerID, -1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced. A failure on one view skips the views after it in the
                // list.
                Trace.WriteLine("--- HideRootNodes : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- HideRootNodes : end ---");
            }
        }
        internal Task HideRootNodesAsync(Map map, LinkChart linkChart, Progressor progressor)
        {
            return QueuedTask.Run(() => HideRootNodes(map, linkChart), progressor);
        }

        internal void HideRootNodes(Map map, LinkChart linkChart)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            if (linkChart == null || map == null)
                return;
            var mapViews = MappingInternal.GetMapViews(map);
            HideRootNodes(mapViews, linkChart);
        }

        /// <summary>
        /// Show the root node graphics in a map view.
        /// </summary>
        /// <param name="mapViewInternal">The desktop map view object - the display of which to update the root nodes</param>
        internal Task ShowRootNodesAsync(MapViewInternal mapViewInternal, LinkChart linkChart, Progressor progressor)
        {
            return QueuedTask.Run(() =>  ShowRootNodes([mapViewInternal], linkChart), progressor);
        }

        /// <summary>
        /// Show the root nodes for the provided map view internals array. Typically only one map view...but might be null or 20ish
        /// This call should be made afer the "view" infrastructure has been established, i.e. v.Pane should be defined
        /// so you might call call this in MapPaneCreatedEvent, which mapView is opened, or a KG tool is selected for the first time.
        /// </summary>
        /// <param name="mapViewInternals">Array of MapVeiwInternal objects to add root nodes to. Typically only one map view...but could be zero or 20ish</param>
        internal void ShowRootNodes(IList<MapViewInternal> mapViewInternals, LinkChart linkChart)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            if (mapViewInternals == null)
                return;

            if (mapViewInternals.IsEmpty())
                return;

            try
            {
                var regionBase64String = linkChart.RootNodesOverlayGraphic;
                bool goodRegion = !string.IsNullOrWhiteSpace(regionBase64String);
                foreach (var mapView in mapViewInternals)
                {
                    //Delete existing and add the new...if have one
                    int overlayGraphicIdx = linkChart.GetOverlayID(mapView.ViewerID);
                    if (overlayGraphicIdx > -1)
                    {
                        mapView.RemoveOverlayGraphic(overlayGraphicIdx);
                        overlayGraphicIdx = -1;
                    }

                    if (goodRegion)
                        overlayGraphicIdx = mapView.AddOverlayGraphic(regionBase64String);
                    linkChart.SetOverlayID(mapView.ViewerID, overlayGraphicIdx);
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced. Views after the failing one are not updated.
                Trace.WriteLine("--- ShowRootNodes : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- ShowRootNodes : end ---");
            }
        }
        internal Task ShowRootNodesAsync(Map map,  LinkChart linkChart, Progressor progressor)
        {
            return QueuedTask.Run(() => ShowRootNodes(map, linkChart), progressor);
        }
        internal void ShowRootNodes(Map map, LinkChart linkChart)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            // Unlike the list overload, this returns without doing anything while DisplayRootNodes
            // is false.
            if (linkChart == null || !linkChart.DisplayRootNodes)
                return;

            if (map == null)
                return;
            var mapViews = MappingInternal.GetMapViews(map);
            ShowRootNodes(mapViews, linkChart);
        }

        /// <summary>
        /// Create the root node graphics and add to the provided map view.
        /// </summary>
        /// <param name="mapViewInternal"></param>
        internal Task MakeRootNodesOverlayAsync(MapViewInternal mapViewInternal, LinkChart linkChart, Progressor progressor)
        {
            return QueuedTask.Run(() => MakeRootNodesOverlay([mapViewInternal], linkChart), progressor);
        }

        internal void MakeRootNodesOverlay(IList<MapViewInternal> mapViewInternals, LinkChart linkChart)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            if (linkChart == null || mapViewInternals == null)
                return;

            if (mapViewInternals.IsEmpty())
                return;

            // Clearing the cached graphic makes the first view draw through the service. The text
            // returned there is cached, so later views in this pass re-add it instead of drawing
            // again.
            linkChart.RootNodesOverlayGraphic = "";
            try
            {
                foreach (var mapView in mapViewInternals)
                {
                    // get the overlay id so can remove it...if there is an overlay graphic
                    int overlayGraphicIdx = linkChart.GetOverlayID(mapView.ViewerID);
                    if (overlayGraphicIdx > -1)
                    {
                        mapView.RemoveOverlayGraphic(overlayGraphicIdx);
                        overlayGraphicIdx = -1;
                    }

                    if (linkChart.DisplayRootNodes)
                    {
                        if (string.IsNullOrWhiteSpace(linkChart.RootNodesOverlayGraphic))
                        {
                            string overlayText;
                            LinkChartRef linkChartStruct = linkChart.ToLinkChartStruct();
                            // This draws on the view identified by ViewerID and returns both the
                            // overlay index and the graphic text that is cached for reuse.
                            overlayGraphicIdx = KnowledgeLinkChartService.DrawRootNodes(ref linkChartStruct, mapView.ViewerID, out overlayText); // returns the rendering info for base64...
                            linkChart.RootNodesOverlayGraphic = overlayText;
                        }
                        else
                            overlayGraphicIdx = mapView.AddOverlayGraphic(linkChart.RootNodesOverlayGraphic);
                    }
                    // This is recorded even when DisplayRootNodes is false, leaving -1 so the view
                    // holds no root-node graphic.
                    linkChart.SetOverlayID(mapView.ViewerID, overlayGraphicIdx);
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced. Views after the failing one keep their previous overlay
                // IDs.
                Trace.WriteLine("--- MakeRootNodesOverlay : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- MakeRootNodesOverlay : end ---");
            }
        }

        /// <summary>
        /// Add root nodes to the provided map view for the provided map.
        /// </summary>
        /// <param name="map"></param>
        internal Task MakeRootNodesOverlayAsync(Map map, LinkChart linkChart, Progressor progressor)
        {
            return QueuedTask.Run(() => MakeRootNodesOverlay(map, linkChart), progressor);
        }
        internal void MakeRootNodesOverlay(Map map, LinkChart linkChart)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            if (linkChart == null)
                return;
            if (map == null)
                return;
            var mapViews = MappingInternal.GetMapViews(map);
            MakeRootNodesOverlay(mapViews, linkChart);
        }
        #endregion
    }
}
