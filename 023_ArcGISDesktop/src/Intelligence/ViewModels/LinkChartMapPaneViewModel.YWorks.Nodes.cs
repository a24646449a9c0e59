/*
 * Builds the yFiles graph of a link chart's nodes from native node data and keeps the layout list
 * and node sizes in step with it. InitializeYWorks resets styling, layouts and the full graph.
 * LoadYWorksNodes then fetches node data on the queued thread and passes each matching entity's
 * nodes to AddNodes. AddNodes builds the node models and view models on a background task, and
 * UpdateGraphWithDefaultGraph places them in FullGraph and fills the node mapper. Node sizes are
 * measured with a render context taken at zoom 1 and come from GetOrGenerateNodePreferredSize,
 * whose cache is keyed by link chart URI and entity id.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.Common.Models;
using ArcGIS.Desktop.Intelligence.Common.Services;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Intelligence.yFiles.Helpers;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ImageSourceUtilities = ArcGIS.Desktop.Intelligence.Models.ImageSourceUtilities;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using IntelService = ArcGIS.Desktop.Intelligence.Services.IntelService;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal partial class LinkChartMapPaneViewModel
    {
        /// <summary>
        /// Prepares the pane for a fresh load: styles the graph, makes sure a layout is selected,
        /// and empties FullGraph, timing the whole step for the performance log.
        /// </summary>
        private void InitializeYWorks()
        {
            var sw = Stopwatch.GetTimestamp();
            SetupGraphStyling();
            // Graph event handlers are unhooked during the reset and hooked again only after
            // FullGraph has been cleared.
            HookEventsForYWorks(false);
            if (Layouts != null)
            {
                var layoutsHaveItems = Layouts.AnyEx(x => x != null);
                //This ensures that we show empty layouts if we come back to an empty yWorks graph.
                //Otherwise we never refresh the layouts in the toolbar, it always tries to keep them pristine.
                if (!layoutsHaveItems)
                    RebuildLayouts();
            }

            // With no layout chosen yet, Organic is picked from the existing list; with a layout
            // already chosen, the mappers are cleared instead and the selection is kept.
            if (CurrentLayoutItem is null)
            {
                // This sets the backing field directly, so no change notification for
                // CurrentLayoutItem is raised here; it stays null if Layouts has no Organic entry.
                if (Layouts != null)
                    _currentLayoutItem = Layouts.FirstOrDefaultEx(x => x.LinkChartLayoutAlgorithm == LinkChartLayoutAlgorithm.Organic);
            }
            else
                ClearAllMappers();
            FullGraph.Clear();

            HookEventsForYWorks(true);
            var elapsedms = Stopwatch.GetElapsedTime(sw).TotalMilliseconds;
            // The elapsed time is logged as whole milliseconds through Convert.ToUInt32, which
            // rounds the double.
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Performance, "Performance", "LinkChart.Load", "InitializeYWorks", Convert.ToUInt32(elapsedms));
        }

        /// <summary>
        /// Reloads the layout list from the layout service and selects the one matching the link
        /// chart's saved algorithm.
        /// </summary>
        private void RebuildLayouts()
        {
            var layouts = LinkChartService.yFilesService.LayoutService.GetLinkChartLayouts();
            _layouts.AddEx(layouts, true);
            // Without a link chart mapping, or without a saved algorithm on it, Organic is the
            // algorithm to select.
            LinkChartLayoutAlgorithm layoutToGet = LinkChartMapping?.LayoutAlgorithm ?? LinkChartLayoutAlgorithm.Organic;
            _currentLayoutItem = Layouts.FirstOrDefaultEx(x => x.LinkChartLayoutAlgorithm == layoutToGet);
        }

        /// <summary>
        /// Asks native code for node data, passing the current DPI, the shared image scaler and the
        /// default selection color. A null entityIds asks for every node of the link chart;
        /// otherwise only those entities are requested.
        /// </summary>
        private IntelLinkChartNodeData GetIntelNodeData(int projectId, string mapUri, string linkChartUri,
            IEnumerable<string> entityIds = null)
        {
            // Must run on the queued worker thread, which is why every caller here wraps it in
            // QueuedTask.Run.
            Interop.ThrowOnWrongThread();
            var imageScaler = ImageSourceUtilities.ImageScaler;
            var (dpiX, dpiY) = WPFHelper.GetDpi(true);

            if (entityIds != null)
            {
                return Common.Services.IntelService.GetLinkChartNodeDataForEntities(projectId, mapUri, linkChartUri, entityIds.ToArray(),
                    dpiX, dpiY, imageScaler, SelectionEnvironment.DefaultColor.Values);
            }

            return Common.Services.IntelService.GetLinkChartNodeData(projectId, mapUri, linkChartUri, dpiX, dpiY, imageScaler,
                SelectionEnvironment.DefaultColor.Values);
        }

        // Gets temporary nodes for entities with ids, which is required for link chart features.
        // Returns a Dictionary keyed by entity source map URI, with value (entityDetails contains details that are common across all temp nodes in list: currently style, label and symbol index properties)
        internal async Task<Dictionary<string, (NodeDataEntityDetails nodeDataEntityDetails, List<TempNodeDetails> tempNodes)>> GetTempNodesForLinkChartAsync(string[] entityIds)
        {
            // Both early returns give an empty dictionary rather than null, so callers can
            // enumerate the result without a null check.
            var linkChart = LinkChartMapping;
            if (linkChart is null)
            {
                return new Dictionary<string, (NodeDataEntityDetails entityDetails, List<TempNodeDetails> tempNodes)>(); // empty dictionary
            }

            if (Common.Modules.InternalMappingModule == null)
            {
                return new Dictionary<string, (NodeDataEntityDetails entityDetails, List<TempNodeDetails> tempNodes)>(); // empty dictionary
            }

            // Get these properties AFTER checking if linkchart or mappingmodule is null
            var projectId = Project.Current.ID;
            var mapUri = MapURI;
            var linkChartUri = linkChart.URI;

            return await QueuedTask.Run(() =>
            {
                // The dictionary is built on the queued thread and returned through the awaited
                // task.
                Dictionary<string, (NodeDataEntityDetails entityDetails, List<TempNodeDetails> tempNodes)> dict =
                    new();

                // Get the temp node data from native
                var data = GetIntelNodeData(projectId, mapUri, linkChartUri, entityIds);
                for (int i = 0; i < data.EntityDetailsArray.Length; i++)
                {
                    // The position i in EntityDetailsArray is the value each temp node stores in
                    // EntityDetailsIndex. For example, nodes with EntityDetailsIndex 1 go to the
                    // second entry's list. Dictionary.Add throws if two entries share an
                    // EntitySourceMapUri.
                    var entityDetails = data.EntityDetailsArray[i];
                    // Add a key for each entity source, and value will be a list of all the nodes (index constraint)
                    dict.Add(entityDetails.EntitySourceMapUri, (
                        entityDetails, new List<TempNodeDetails>(data.TempNodesArray.Where(p => p.EntityDetailsIndex.Equals(i)))));
                }
                return dict;
            });
        }

        private Task DirtyLinkChartNodesAsync()
        {
            IInternalLinkChart ilc = LinkChartMapping;
            if (ilc is null)
            {
                return Task.CompletedTask;
            }

            // Setting the InvalidateNodeCache property marks the link chart's nodes as needing an
            // update; a missing link chart makes this a no-op.
            return ilc.UpdateLinkChartAsync(new[] { LinkChartProperty.InvalidateNodeCache }, new object[] { true });
        }

        /// <summary>
        /// Loads every node of the current link chart into FullGraph, one entity at a time; it does
        /// nothing when no link chart is mapped.
        /// </summary>
        private async Task LoadYWorksNodes()
        {
            var linkChart = LinkChartMapping;
            if (linkChart is null)
            {
                return;
            }

            AnimationMessage = LinkChartMapPaneViewRes.MsgLoadingNodes;

            IRenderContext renderContext = null;

            // In test mode no render context is created and null is passed on to the sizing code.
            if (!FrameworkApplication.TestMode)
            {
                // To ensure deterministic node size.
                YWorksGraphControl.Zoom = 1;
                // To create renderContext using yWorks main canvas, that has a Zoom of 1, and create temp nodes with approriate sizes
                renderContext = YWorksGraphControl.CreateRenderContext();
            }


            long time = Stopwatch.GetTimestamp();
            // Get these properties AFTER checking if linkchart is null
            var projectId = Project.Current.ID;
            var mapUri = MapURI;
            var linkChartUri = linkChart.URI;
            // Only the native fetch runs on the queued thread; the loop below continues on the
            // caller's context.
            var nativeLinkChartNodeData = await QueuedTask.Run(() => GetIntelNodeData(projectId, mapUri, linkChartUri));
            System.Diagnostics.Trace.WriteLine(
                $"Native GetTempNodes : {Stopwatch.GetElapsedTime(time).TotalMilliseconds}");
            // One scratch graph is shared by every entity in the loop; UpdateGraphWithDefaultGraph
            // clears it at the start of each use.
            DefaultGraph tempGraph = new DefaultGraph();
            //Tuple<EntityDetails, int>
            foreach (var entityDetails in nativeLinkChartNodeData.EntityDetailsArray.WithIndex())
            {
                {
                    // Native entity details are matched to link chart entities by comparing the
                    // entity ID with EntitySourceMapUri, ignoring case. Details with no matching
                    // entity are skipped.
                    var linkChartEntity = linkChart.Entities.FirstOrDefault(p => p.ID.Equals(entityDetails.Item1.EntitySourceMapUri, StringComparison.OrdinalIgnoreCase));

                    if (linkChartEntity != null)
                    {
                        var entityIndex = entityDetails.Item2;
                        var tempNodes = nativeLinkChartNodeData.TempNodesArray.Where(p => p.EntityDetailsIndex.Equals(entityIndex));

                        if (tempNodes.Any())
                        {
                            // Each entity is awaited before the next begins, so node creation and
                            // mapper updates for different entities never overlap.
                            await AddNodes(tempGraph, FullGraph, renderContext, linkChartEntity, tempNodes, nativeLinkChartNodeData.EntityDetailsArray, _cancelableProgressorSource);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Turns the native temp nodes of one entity into LinkChartNode models and their view
        /// models, styled from the entity's drawing and labeling settings, and then adds them to
        /// the graph.
        /// </summary>
        private static async Task AddNodes(DefaultGraph defaultGraph, IGraph graph, IRenderContext renderContext, LinkChartEntity entity, IEnumerable<TempNodeDetails> nativeTempNodes, NodeDataEntityDetails[] entityDetailsArray, CancelableProgressorSource cancelableProgressorSource)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "Add Nodes");
            // Any node symbology other than MapSymbology counts as overridden, and every node of
            // this entity gets that flag.
            bool nodeSymbologyOverridden = entity.DrawingInfo.NodeSymbology != ArcGIS.Core.CIM.LinkChartSymbolizationSource.MapSymbology;
            bool nodeOverviewSymbolColorOverridden = entity.DrawingInfo.OverrideOverviewSymbolColor;
            var nodeOverviewSymbolColorFromNodeSettings = entity.DrawingInfo.OverviewSymbolColor;

            // Nodes used to create the graph
            List<LinkChartNode> linkChartNodeList = new List<LinkChartNode>();
            // Helps us get image size, need viewmodel object because image size may change after creation
            // Also used to ensure node sizes don't affect the br of the viewmodel
            List<LinkChartNodeViewModel> linkChartNodeVMList = new List<LinkChartNodeViewModel>();

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "BG create temp nodes");

            // The node and view model lists are filled inside this background task and are read
            // only after it has been awaited.
            await BackgroundTask.Run(async () =>
            {

                // The cache lives for one call only. Nodes of the same entity source with the same
                // symbol index share a single preview image request, so 100 nodes using 3 symbols
                // need just 3 fetches.
                Dictionary<(string, long), ImageSourceCacheItem> symbolImageSources = new();

                foreach (var tempNodeDetails in nativeTempNodes)
                {
                    if (cancelableProgressorSource?.CancellationTokenSource?.IsCancellationRequested ?? true)
                    {
                        return;
                    }

                    ImageSourceCacheItem imageCacheItem;
                    var thisEntityDetails = entityDetailsArray[tempNodeDetails.EntityDetailsIndex];

                    // Use (entity source, symbol index) tuple key to look up image from cache
                    (string, long) symbolKey = new(thisEntityDetails.EntitySourceMapUri, tempNodeDetails.SymbolIndex);
                    if (!symbolImageSources.TryGetValue(symbolKey, out imageCacheItem))
                    {
                        imageCacheItem = await LinkChartService.yFilesService.GetPreviewImagesFromNativeObject(tempNodeDetails, thisEntityDetails);
                        symbolImageSources.Add(symbolKey, imageCacheItem);
                    }

                    // When the entity overrides the overview color, every node uses the entity's
                    // color; otherwise each node takes the average color of its own preview image.
                    var nodeOverviewSymbolColor = nodeOverviewSymbolColorOverridden ? nodeOverviewSymbolColorFromNodeSettings : imageCacheItem.AverageColor;
                    List<long> relatedOIDsList = tempNodeDetails.RelatedOIDs.ToList();
                    // A negative FullNameIndex means the node has no full name, and it is left
                    // null; otherwise the index points into the entity's LabelNames.
                    string fullName = tempNodeDetails.FullNameIndex >= 0L ? thisEntityDetails.LabelNames[tempNodeDetails.FullNameIndex] : null;

                    var linkChartNode = new LinkChartNode(tempNodeDetails.OID, entity.ID,
                        new(), tempNodeDetails.Key,
                        fullName, relatedOIDsList, imageCacheItem,
                        nodeSymbologyOverridden, nodeOverviewSymbolColorOverridden)
                    {
                        OverviewSymbolColor = nodeOverviewSymbolColor
                    };

                    // Feature links data are from backing fields of an item
                    foreach (var backingfieldvalue in ((object[])tempNodeDetails.BackingFieldValues).WithIndex())
                    {
                        // The field name is found through two lookups: the value's position picks
                        // an entry in BackingFieldNameIndices, and that entry picks a name in the
                        // entity's BackingFieldNames.
                        var backingFieldName = entityDetailsArray[tempNodeDetails.EntityDetailsIndex].BackingFieldNames[tempNodeDetails.BackingFieldNameIndices[backingfieldvalue.Item2]];
                        // TryAdd keeps the first value when two values resolve to the same field
                        // name; later ones are dropped.
                        linkChartNode.BackingFieldValues.TryAdd(backingFieldName, new List<object>() { backingfieldvalue.Item1 });
                    }

                    var linkChartNodeViewModel = new LinkChartNodeViewModel(linkChartNode, FontHelper.BuildTypeface(entity.LabelingInfo.FontFamilyName, entity.LabelingInfo.FontStyleName, entity.LabelingInfo.FontStyleName))
                    {
                        FontSize = entity.LabelingInfo.FontSize,
                        FontColorBrush = entity.LabelingInfo.FontColor.GetSolidColorBrushAsFrozen(),
                        DisplayNodeFrame = entity.DrawingInfo.ShowNodeFrames,
                        DisplayNodeLabel = entity.LabelingInfo.ShowLabels
                    };
                    linkChartNodeVMList.Add(linkChartNodeViewModel);
                    linkChartNodeList.Add(linkChartNode);
                }
            }, BackgroundProgressor.None);

            // This runs after the background task has finished, so it sees the complete lists; it
            // can also run when that task returned early and the lists are partly filled.
            await UpdateGraphWithDefaultGraph(defaultGraph, graph, renderContext, linkChartNodeVMList, linkChartNodeList, cancelableProgressorSource);
        }

        /// <summary>
        /// Creates a graph node for each view model, sized by its preferred size and placed on a
        /// simple grid. It then links every graph node to its LinkChartNode through the node
        /// mapper.
        /// </summary>
        private static async Task UpdateGraphWithDefaultGraph(DefaultGraph defaultGraph, IGraph graph, IRenderContext renderContext, List<LinkChartNodeViewModel> linkChartNodeVMList, List<LinkChartNode> linkChartNodeList, CancelableProgressorSource cancelableProgressorSource)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "temp nodes done");

            var graphCopier = new GraphCopier() { Clone = GraphCopier.CloneTypes.All };
            defaultGraph.Clear();
            // The scratch graph takes the target graph's Tag, which also supplies the link chart
            // URI used as the size cache key.
            defaultGraph.Tag = graph.Tag;

            // Load link chart styling as default styling
            var graphFromFile = graph.Tag as LinkChartDocumentInfo;
            var linkChartUri = graphFromFile?.LinkChartUri;

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "graphs cleared");

            GraphStyler.ApplyDefaultGraphStyling(defaultGraph);

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "add feature nodes to default graph");

            // Nodes go down a column in steps of 250 and start a new column 250 to the left after
            // four. Traced: y goes 0, -250, -500, -750; after the fourth node y reaches -1000, so
            // x becomes -250 and y resets to 0.
            int x = 0, y = 0;
            for (int i = 0; i < linkChartNodeVMList.Count; i++)
            {
                if (cancelableProgressorSource?.CancellationTokenSource?.IsCancellationRequested ?? false)
                {
                    return;
                }

                var linkChartNodeVM = linkChartNodeVMList[i];

                var nodePreferredSize = GetOrGenerateNodePreferredSize(linkChartUri, renderContext, linkChartNodeVM);
                // The view model is passed as the node's tag, and the size comes from the cache or
                // is measured with the zoom-1 render context.
                graph.CreateNode(new RectD(x, y, nodePreferredSize.Width, nodePreferredSize.Height), null, linkChartNodeVM);

                y -= 250;
                // If out of view, shift x over, and reset y
                if (y <= -1000)
                {
                    x -= 250;
                    y = 0;
                }
            }

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, $"X:{x} and Y:{y}");

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "done adding feature nodes to default graph... copy to graph");

            // Copy default graph into actual graph
            graphCopier.Copy(defaultGraph, graph);
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "copy done");

            // Get mapper for link chart nodes (where the viewmodels actually live)
            var linkChartNodeMapper = graph.GetLinkChartNodeMapper();
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "Update link chart node mapper");

            var graphLinkChartNodesDelegateMapper = graph.GetGraphLinkChartNodesDelegateMapper();

            //Delegate never becomes null, when we create mapping of link chart nodes to ynode
            if (graphLinkChartNodesDelegateMapper is null)
            {
                return;
            }
            // The mapper list starts with the LinkChartNodes already mapped in the graph, minus
            // nulls, and the nodes from this call are appended after them.
            List<LinkChartNode> linkChartNodelist = graphLinkChartNodesDelegateMapper[graph].Where(n => n != null).ToList();

            linkChartNodelist.AddRange(linkChartNodeList);

            // Add each block of list of link chart nodes to mapper
            int cnt = 0;
            // Assignment is by position. It relies on graph.Nodes listing the existing mapped
            // nodes first, in the same order, followed by the nodes just created. If there were
            // fewer list entries than graph nodes, the indexer would throw.
            foreach (var inode in graph.Nodes)
            {
                if (cancelableProgressorSource?.CancellationTokenSource?.IsCancellationRequested ?? false)
                {
                    return;
                }

                linkChartNodeMapper[inode] = linkChartNodelist[cnt++];
            }
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "mapper done");
        }

        // Clear our preferred size cache for given feature link
        private static void ClearDisplayLabelNodePreferredSizeCache(string linkChartUri, ICollection<string> entityIds)
        {
            // Cache keys pair a link chart URI, compared ignoring case, with an entity id,
            // compared by the collection's own Contains. The matches are copied into a list first,
            // so entries are never removed while the cache itself is being enumerated.
            var cachedElementPreferredSizeD = _displayLabelLength2nodePreferredSizeD
                .Where(p => p.Key.Item1.Equals(linkChartUri, StringComparison.OrdinalIgnoreCase) && entityIds.Contains(p.Key.Item2))
                .ToList();

            for (var i = 0; i < cachedElementPreferredSizeD.Count; i++)
            {
                var kvPair = cachedElementPreferredSizeD[i];
                _displayLabelLength2nodePreferredSizeD.Remove(kvPair.Key);
            }
        }

        // Update our preferred size cache for the given nodes, then update the true node layout size
        // Also need to set the preferred size, because the SizeChanged event doesn't get triggered when we call `FullGraph.SetNodeLayout`.
        private Task UpdateNodePreferredSizeAndApply(string linkChartUri, List<(INode inode, LinkChartNodeViewModel linkChartNodeVM)> nodesToUpdate, CancelableProgressorSource cancelableProgressorSource)
        {
            // Runs on the UI thread because it reads the graph control and changes node layouts.
            return Utilities.StartOnUIThread(() =>
            {

                // The zoom is set to 1 only long enough to create the render context and is
                // restored right away. Sizes are then measured at the same scale as in
                // LoadYWorksNodes, and the user's view is unchanged.
                double zoom = YWorksGraphControl.Zoom;
                YWorksGraphControl.Zoom = 1;
                var renderContext = YWorksGraphControl.CreateRenderContext();
                YWorksGraphControl.Zoom = zoom;

                for (int i = 0, count = nodesToUpdate.Count; i < count; i++)
                {
                    // On cancellation the loop stops, and nodes already resized keep their new
                    // size while the rest keep the old one.
                    if (cancelableProgressorSource?.CancellationTokenSource?.IsCancellationRequested ?? false)
                    {
                        return;
                    }

                    var (inode, linkChartNodeVM) = nodesToUpdate[i];
                    var updatedPreferredSize = GetOrGenerateNodePreferredSize(linkChartUri, renderContext, linkChartNodeVM);
                    // Only width and height change; X and Y are reused, so the node grows or
                    // shrinks from its top-left corner.
                    FullGraph.SetNodeLayout(inode, new RectD(inode.Layout.X, inode.Layout.Y, updatedPreferredSize.Width, updatedPreferredSize.Height));
                }
            }, DispatcherPriority.Normal);
        }
    }
}
