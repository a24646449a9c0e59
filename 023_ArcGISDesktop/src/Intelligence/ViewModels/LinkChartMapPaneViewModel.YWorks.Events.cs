/*
 * Handles yFiles graph events and ArcGIS link chart events for the link chart pane view model.
 * Label, bend and edge edits funnel into SetProjectDirty, which marks the project dirty and sets
 * LinkChartMapping.IsGraphMLDirty; UpdateIntelDefaultGraph reads that flag to decide whether to
 * refetch the default graph. Edge creation and removal are debounced into a mapper clear plus
 * relayout. Graph selection changes are pushed to map member selections through
 * _dictionaryEntitySourceMapUri2IMapMember, with the map selection hook suspended meanwhile.
 * Entity and relationship added or removed events prune that dictionary and reload diagram data
 * unless the chart is paused.
 */
#region Using Directives

using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Intelligence.Configuration;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Intelligence.yFiles.InputModes;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using yWorks.Annotations;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using yWorks.Utils;
using static ArcGIS.Desktop.Intelligence.Services.LinkChartService;
using Color = System.Windows.Media.Color;
using ExtensionsForIGraph = ArcGIS.Desktop.Intelligence.yFiles.Extensions.ExtensionsForIGraph;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;

#endregion

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal partial class LinkChartMapPaneViewModel : TOCMapPaneProviderPane
    {
        #region Events

        /// <summary>
        /// The label text-changed, removed and added handlers all pass the label and
        /// LinkChartMapping to SetIsDefaultLabelIsOverridden, then call SetProjectDirty, which does
        /// nothing until the diagram is initialized and loaded.
        /// </summary>
        private void Graph_LabelTextChanged(object sender, yWorks.Graph.ItemChangedEventArgs<yWorks.Graph.ILabel, string> e)
        {
            yFilesService.SetIsDefaultLabelIsOverridden(e.Item, LinkChartMapping);
            SetProjectDirty();
        }

        private void Graph_LabelRemoved(object sender, yWorks.Graph.LabelEventArgs e)
        {
            yFilesService.SetIsDefaultLabelIsOverridden(e.Item, LinkChartMapping);
            SetProjectDirty();
        }

        private void Graph_LabelAdded(object sender, yWorks.Utils.ItemEventArgs<yWorks.Graph.ILabel> e)
        {
            yFilesService.SetIsDefaultLabelIsOverridden(e.Item, LinkChartMapping);
            SetProjectDirty();
        }

        /// <summary>
        /// Removals that happen while paused, loading or running a layout are ignored, so they
        /// never schedule a relayout.
        /// </summary>
        private void Graph_EdgeRemoved(object sender, yWorks.Graph.EdgeEventArgs e)
        {
            if (IsPaused || IsLoading || IsRunningLayout)
            {
                return;
            }

            // The 50 ms debounce turns a burst of removals, such as deleting several edges at
            // once, into one callback. That callback clears the mappers, lays out without viewport
            // animation and then marks the project dirty.
            _debounceEdgeRemovedApplyLayout.Debounce(50, async () =>
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Verbose,
                    $"{nameof(Graph_EdgeRemoved)}");

                ClearAllMappers();
                await ApplyLayout(false);

                SetProjectDirty();
            });
        }
        
        /// <summary>
        /// Removing a bend only marks the project dirty; unlike edge removal, it starts no
        /// relayout.
        /// </summary>
        private void Graph_BendRemoved(object sender, yWorks.Graph.BendEventArgs e)
        {
            SetProjectDirty();
        }

        /// <summary>
        /// The guard keeps changes made before initialization or while the diagram loads from
        /// dirtying the project. IsGraphMLDirty set here is what lets a later
        /// UpdateIntelDefaultGraph call recompute IntelDefaultGraph.
        /// </summary>
        private void SetProjectDirty()
        {
            if (Initialized && IsDiagramLoaded)
            {
                ArcGIS.Desktop.Core.Project.Current?.SetDirty(true);

                LinkChartMapping.IsGraphMLDirty = true;
            }
        }

        /// <summary>
        /// Besides dirtying the project, this records the bend's owning edge as fixed in
        /// PartialEdgesMapper.
        /// </summary>
        private void Graph_BendLocationChanged([NotNull] object source, [NotNull] IBend bend, PointD oldLocation)
        {
            SetProjectDirty();

            yFilesService.SetFixed(bend.Owner, true, PartialEdgesMapper);
        }

        /// <summary>
        /// The method returns early when LinkChartMapping is null or IsGraphMLDirty is not true,
        /// because the null-conditional comparison yields false in both cases. Exceptions are
        /// logged and then rethrown to the awaiting caller.
        /// </summary>
        private async Task UpdateIntelDefaultGraph()
        {
            if (LinkChartMapping?.IsGraphMLDirty != true)
            {
                return;
            }

            try
            {
                IntelDefaultGraph =
                    await FullGraph.GetIntelDefaultGraphAsync();
            }
            catch (Exception e)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogException(e);
                throw;
            }
        }

        /// <summary>
        /// https://yworks.com/products/yfiles/documentation/api.html/W_yWorks_Graph_IEdge.htm
        /// The edge returned in EdgeCreated event refers to the source node and/or target node.
        /// In case of nodes that are not port candidates, the edge connects to the center of such nodes.
        /// Please be aware that during this event the edge's ports are not fully initialized.
        /// Therefore, calling methods like AnchoredToNodeBounds() yields incorrect results for edges that are newly created.
        /// If this behavior is not desired please use the EdgeAdded event.
        /// During EdgeAdded the ports of the edge are fully initialized, so that calling the aforementioned method works as expected.
        /// </summary>
        private void Graph_EdgeCreated(object sender, yWorks.Utils.ItemEventArgs<yWorks.Graph.IEdge> e)
        {
            // Edges created during loading get no tag, no label and no debounced layout.
            if (IsLoading)
            {
                return;
            }

            // Only an untagged edge is tagged and labelled, and only when a current link set URI
            // exists; edges that already carry a Tag keep it.
            if (e.Item.Tag is null && !string.IsNullOrWhiteSpace(CurrentLinkSetUri))
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Verbose,
                    nameof(Graph_EdgeCreated));

                e.Item.Tag = new LinkChartLinkViewModel(CurrentLinkSetUri, true);

                var currentLinkSet = LinkChartService.GetCurrentLinkSet();

                // If no styles are registered for the URI, labelStyles stays the default tuple, so
                // AddLabel receives null for both the label model parameter and the label style.
                CurrentLinkChartEdgeStyles.TryGetValue(CurrentLinkSetUri,
                    out (IEdgeStyle LinkEdgeStyle, IEdgeStyle EntityEdgeStyle, IEdgeStyle
                        AggregateEdgeStyle, ILabelStyle LabelTextStyle, ILabelModelParameter
                        LabelModelParameter) labelStyles);

                if (currentLinkSet != null)
                {
                    // A label is added only when the current link set defines a non-blank
                    // DefaultLabel.
                    var labelText = currentLinkSet.LabelingInfo.DefaultLabel;
                    if (!string.IsNullOrWhiteSpace(labelText))
                    {
                        FullGraph.AddLabel(
                            e.Item, 
                            labelText, 
                            labelStyles.LabelModelParameter,
                            labelStyles.LabelTextStyle,
                            null,
                            null);
                    }
                }
            }

            // The 100 ms debounced callback runs for every creation made outside loading,
            // including tagged edges. When paused, the layout is skipped but the rest still runs.
            // UpdateIntelDefaultGraph checks IsGraphMLDirty before this callback's own
            // SetProjectDirty, so it refetches only if an earlier change, such as the label added
            // above, already set the flag.
            _edgeCreateDebounceDispatcher.Debounce(100, async () =>
            {
                if (!IsPaused)
                {
                    ClearAllMappers();
                    await ApplyLayout(animateViewport: false);
                }

                await UpdateIntelDefaultGraph();

                NotifyPropertyChanged(() => LinkChartLinksReadout);

                SetProjectDirty();
            });
        }

        /// <summary>
        /// Replaces BeforeSelection with the snapshot computed for the given combination method,
        /// logging the item count before and after.
        /// </summary>
        private void UpdateBeforeSelection(SelectionEventArgs<IModelItem> e, SelectionCombinationMethod selectionCombinationMethod)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Verbose, $"{nameof(UpdateBeforeSelection)}() enter count {BeforeSelection.Count}");

            BeforeSelection = yFilesService.GetBeforeSelectionItems(e.Selection, selectionCombinationMethod);

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Verbose, $"{nameof(UpdateBeforeSelection)}() exit count {BeforeSelection.Count}");
        }

        /// <summary>
        /// Captures the pre-selection snapshot when a marquee or multi-selection begins, using the
        /// combination method taken from the sender.
        /// </summary>
        private void EditorMode_OnMultiSelectionStarted(object sender, SelectionEventArgs<IModelItem> e)
        {
            var selectionCombinationMethod = CurrentSelectionCombinationMethod(sender);
            UpdateBeforeSelection(e, selectionCombinationMethod);
        }

        /// <summary>
        /// If the selection is missing or is not an IGraphSelection, only the links-on-map, status
        /// bar and selection state are refreshed, and map member selection is not touched.
        /// </summary>
        private async void EditorMode_MultiSelectionFinished(object sender, SelectionEventArgs<IModelItem> e)
        {
            if (e?.Selection is not IGraphSelection graphSelection)
            {
                await UpdateShowLinksOnMapAsync();

                TriggerNotifyPropertyChangedForStatusBar();

                UpdateLinkChartSelectionState();

                return;
            }

            var selectionCombinationMethod = CurrentSelectionCombinationMethod(sender);

            // When ProcessOnMultiSelectionFinished returns false, the snapshot is retaken so the
            // next multi-selection starts from the current state.
            if (!yFilesService.ProcessOnMultiSelectionFinished(e.Selection, selectionCombinationMethod, BeforeSelection))
            {
                UpdateBeforeSelection(e, selectionCombinationMethod);
            }

            await LinkChartSelectionPostProcessing(graphSelection.SelectedNodes);
        }

        /// <summary>
        /// Common selection processing after a selection change has been made
        /// </summary>
        private async Task LinkChartSelectionPostProcessing(IEnumerable<INode> selectedNodes)
        {
            // The map selection handler is unhooked while map selections are set from the graph
            // and rehooked afterwards; without this, the map selection changes made here would
            // reach that handler.
            HookMapSelectionChangedEvent(false);

            await UpdateRelatedMapMembersFromSelectedNodes(selectedNodes);

            HookMapSelectionChangedEvent(true);

            await UpdateShowLinksOnMapAsync();

            TriggerNotifyPropertyChangedForStatusBar();

            UpdateLinkChartSelectionState();
        }

        /// <summary>
        /// Builds, for each entity source URI, the OIDs of the selected nodes: each node's Oid plus
        /// its RelatedOIDCollection, deduplicated per node. Nodes whose mapped value is not a
        /// LinkChartNode are skipped. For example, nodes with Oid 5 (related 7) and Oid 7 in source
        /// A give A: [5, 7, 7], and the Distinct below reduces this to [5, 7].
        /// </summary>
        internal async Task UpdateRelatedMapMembersFromSelectedNodes(IEnumerable<INode> selectedNodes)
        {
            var dictionaryEntitySourceMapUri2OidList = new Dictionary<string, List<long>>();

            foreach (var n in selectedNodes)
            {
                var oidList = new List<long>();

                var lc = LinkChartNodeMapper[n] as LinkChartNode;
                if (lc == null)
                {
                    continue;
                }
                oidList.Add(lc.Oid);

                if (lc.RelatedOIDCollection != null && lc.RelatedOIDCollection.Any())
                {
                    oidList.AddRange(lc.RelatedOIDCollection);
                }

                var key = lc.EntitySourceMapUri;
                if (dictionaryEntitySourceMapUri2OidList.ContainsKey(key))
                {
                    dictionaryEntitySourceMapUri2OidList[key].AddRange(oidList.Distinct());
                }
                else
                {
                    dictionaryEntitySourceMapUri2OidList.Add(key, oidList.Distinct().ToList());
                }
            }

            // Several entity source URIs can point to map members with the same URI, so only the
            // first member per URI is kept. Its OIDs are then gathered from every source URI that
            // maps to it.
            var mapMembers = _dictionaryEntitySourceMapUri2IMapMember.Values
                .GroupBy(fl => fl.URI).Select(g => g.First()).ToList();

            const SelectionCombinationMethod combinationMethod = SelectionCombinationMethod.New;

            var dict = new Dictionary<MapMember, List<long>>();

            for (var mapMemberIndex = 0; mapMemberIndex < mapMembers.Count; mapMemberIndex++)
            {
                var mapMember = mapMembers[mapMemberIndex];
                var oidList = new List<long>();

                foreach (var s in _dictionaryEntitySourceMapUri2IMapMember.Where(kvp => kvp.Value.URI.Equals(mapMember.URI)).Select(s => s.Key))
                {
                    if (dictionaryEntitySourceMapUri2OidList.TryGetValue(s, out var lst))
                    {
                        if (lst.Any())
                        {
                            oidList.AddRange(lst.Distinct());
                        }
                    }
                }

                // A map member with no selected OIDs is not sent with the new selection; its own
                // selection is cleared on the QueuedTask thread instead.
                if (!oidList.Any())
                {
                    await QueuedTask.Run(() =>
                    {
                        Configuration.Helpers.SelectionManager.ClearSelection(mapMember);
                    });
                    continue;
                }

                // If two kept entries share the same MapMember, the first OID list wins.
                if (!dict.ContainsKey(mapMember.MapMember))
                {
                    dict.Add(mapMember.MapMember, oidList);
                }
            }

            // The selection is applied as New, so the dictionary replaces the map selection; the
            // current keyboard modifiers are passed along with it.
            await LinkChartService.SetSelectionOnMapMembersAsync(dict, Keyboard.Modifiers, combinationMethod);
        }

        /// <summary>
        /// Items that are not nodes reach SetNodeTagSelection as null.
        /// </summary>
        private static void Selection_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs<IModelItem> e)
        {
            // Set the LinkChartEntityNodeTag tag highlight state
            yFilesService.SetNodeTagSelection(e.Item as INode, e.ItemSelected);
        }

        /// <summary>
        /// The handler continues only for a GraphEditorInputMode, or for an AnalysisInputMode
        /// clicked with a button other than the right one.
        /// </summary>
        private async void YWorksSelectionClearSelectionOnCanvasClicked(object sender, ClickEventArgs e)
        {
            if (sender is not GraphEditorInputMode &&
                (sender is not AnalysisInputMode || e.MouseButtons == MouseButtons.Right))
            {
                return;
            }

            var currentInputMode = (GraphInputMode)sender;

            // The call order is MULTISELECTION_FINISHED, SINGLESELECTION_FINISHED, CANVAS_CLICKED_EVENT
            // so we just need to check that there is a Single Selection
            if (currentInputMode.SelectableItems == GraphItemTypes.None)
            {
                e.Handled = true;

                return;
            }

            if (!currentInputMode.GraphSelection.Any())
            {
                return;
            }

            // Node selections clear every entity map member selection on the QueuedTask thread,
            // honouring the click's modifier keys. Edge selections instead refresh the links drawn
            // on the map.
            if (currentInputMode.GraphSelection.SelectedNodes.Any())
            {
                await QueuedTask.Run(() =>
                {
                    yFilesService.ClearAllEntityMapMembersSelection(_dictionaryEntitySourceMapUri2IMapMember, e.Modifiers);
                });
            }

            if (currentInputMode.GraphSelection.SelectedEdges.Any())
            {
                var links = LinkChartService.GetLinks(LinkChartMapping, FilteredGraph, GraphSelection);

                await LinkChartService.UpdateShowLinksOnMap(MapURI, _linkChartOverlayManager, ShowLinksOnMapEnabled, links);
            }
        }

        /// <summary>
        /// Events for other link charts are ignored, as is a null selected-node collection.
        /// Otherwise the same post-processing as a finished graph selection runs.
        /// </summary>
        private async void OnLinkChartSelectionChangedEvent(LinkChartSelectionChangedEventArgs args)
        {
            if (!IsSameLinkChart(args.LinkChartUri))
            {
                return;
            }

            var selectedNodes = GraphSelection.SelectedNodes;
            if (selectedNodes == null)
            {
                return;
            }

            await LinkChartSelectionPostProcessing(selectedNodes);
        }

        /// <summary>
        /// Clears the graph selection first, then clears map member selections with no modifiers,
        /// and finally refreshes the links on the map.
        /// </summary>
        private async void OnLinkChartSelectionClearedEvent(LinkChartSelectionClearedEventArgs args)
        {
            if (!IsSameLinkChart(args.LinkChartUri))
            {
                return;
            }

            GraphSelection.Clear();

            await QueuedTask.Run(() =>
            {
                yFilesService.ClearAllEntityMapMembersSelection(_dictionaryEntitySourceMapUri2IMapMember, ModifierKeys.None);
            });

            await UpdateShowLinksOnMapAsync();
        }

        /// <summary>
        /// An empty rectangle, for example when no nodes are selected, leaves the zoom unchanged.
        /// </summary>
        private void OnZoomToSelectionCommand()
        {
            var rectangle = yFilesService.GetZoomToRectangle(GraphSelection.SelectedNodes);
            if (rectangle.IsEmpty)
            {
                return;
            }

            YWorksGraphControl?.ZoomTo(new RectD(rectangle));
        }

        /// <summary>
        /// Only the two intel input mode base types support expansion; any other input mode makes
        /// this a no-op.
        /// </summary>
        internal void OnExpandSelectionCommand()
        {
            if (FilteredGraph is null)
            {
                return;
            }

            switch (YWorksGraphControl.InputMode)
            {
                case IntelGraphViewerInputModeBase ivm:
                    ivm.ExpandSelection();
                    break;
                case IntelGraphEditorInputModeBase iem:
                    iem.ExpandSelection();
                    break;
            }
        }

        /// <summary>
        /// Accepts text such as "150%". The trailing percent sign is stripped, leaving "150", which
        /// parses to 150 and gives a zoom of 1.5. A lone "%" is shorter than two characters, so it
        /// is not stripped, fails to parse and is ignored. Parsing uses the current culture with
        /// NumberStyles.Any.
        /// </summary>
        internal void OnZoomPercentCommand(object param)
        {
            var sZoom = param as string;
            if (sZoom is null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(sZoom))
            {
                return;
            }

            var s = sZoom.Trim();
            if (s.Length >= 2 && s.EndsWith(@"%", StringComparison.OrdinalIgnoreCase))
            {
                s = s.Substring(0, s.Length - 1);
            }

            if (!double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var zoomPercent))
            {
                return;
            }

            var zoom = zoomPercent / 100.0;

            if (YWorksGraphControl is null)
            {
                return;
            }

            // Zoom levels are compared after rounding to two decimals, so a current zoom of 1.499
            // and a requested 1.5 both round to 1.5 and nothing is set.
            if (Math.Round(YWorksGraphControl.Zoom, 2).Equals(Math.Round(zoom, 2)))
            {
                return;
            }

            YWorksGraphControl.Zoom = zoom;
        }

        #endregion

        #region Incremental API
        /// <summary>
        /// Removes the given entity ids from the map member dictionary on the UI thread so later
        /// lookups rebuild them; TryRemove simply skips ids that are absent.
        /// </summary>
        internal void RefreshItemInEntityIdToMapMemberCollection(string linkChartUri, List<string> entityIds)
        {
            if (!IsSameLinkChart(linkChartUri))
            {
                return;
            }

            Utilities.RunOnUIThread(() =>
            {
                foreach (var entityId in entityIds)
                {
                    _dictionaryEntitySourceMapUri2IMapMember.TryRemove(entityId, out _);
                }
            });
        }

        /// <summary>
        /// Removes the ids the same way as the refresh method, then also updates the module's
        /// has-entity-type state for this chart.
        /// </summary>
        internal void RemoveItemFromEntityIdToMapMemberCollection(string linkChartUri, string[] entityIds)
        {
            if (!IsSameLinkChart(linkChartUri))
            {
                return;
            }

            Utilities.RunOnUIThread(() =>
            {
                foreach (var entityId in entityIds)
                {
                    _dictionaryEntitySourceMapUri2IMapMember.TryRemove(entityId, out _);
                }
            });

            LinkChartModule.UpdateLinkChartHasAtLeastOneEntityTypeState(LinkChartMapping);
        }
        #endregion

        /// <summary>
        /// The event is ignored when it has no entities or does not list this link chart.
        /// </summary>
        private void OnLinkChartEntitiesAddedEvent(LinkChartEntitiesAddedEventArgs args)
        {
            if (args.Entities?.Any() != true)
            {
                return;
            }

            if (args.LinkCharts?.ContainsUri(LinkChartUri) != true)
            {
                return;
            }

            var entityIds = args.Entities.Select(x => x.ID).ToList();
            RefreshItemInEntityIdToMapMemberCollection(LinkChartUri, entityIds);

            yFilesService.HandleRebuildOfLinkChartLayerUri2BackingFieldNames(LinkChartMapping);

            LinkChartModule.UpdateLinkChartHasAtLeastOneEntityTypeState(LinkChartMapping);

            // This condition reduces to not paused, or an entity count of exactly one. In that
            // case diagram data is reloaded without awaiting, with false for both arguments.
            if (!IsPaused || (IsPaused && LinkChartEntityCount == 1))
            {
                ProHelper.NonAwaitCall(LoadDiagramData(false, false));
            }
        }

        /// <summary>
        /// The event is ignored when it has no entities or does not list this link chart. When not
        /// paused, the reload passes true as its second argument, unlike the entities-added case.
        /// </summary>
        internal void OnLinkChartEntitiesRemovedEvent(LinkChartEntitiesRemovedEventArgs args)
        {
            if (args.Entities?.Any() != true)
            {
                return;
            }

            if (args.LinkCharts?.ContainsUri(LinkChartUri) != true)
            {
                return;
            }

            var entityIds = args.Entities.Select(x => x.ID).ToArray();
            RemoveItemFromEntityIdToMapMemberCollection(LinkChartUri, entityIds);

            yFilesService.HandleRebuildOfLinkChartLayerUri2BackingFieldNames(LinkChartMapping);

            LinkChartModule.UpdateLinkChartHasAtLeastOneEntityTypeState(LinkChartMapping);

            if (!IsPaused)
            {
                ProHelper.NonAwaitCall(LoadDiagramData(false, true));
            }
        }

        /// <summary>
        /// Edge and label styles are rebuilt before the backing field names, the relationship state
        /// and IntelDefaultGraph are updated.
        /// </summary>
        private async void OnLinkChartRelationshipsAddedEvent(LinkChartRelationshipsAddedEventArgs args)
        {
            if (args.Relationships?.Any() != true)
            {
                return;
            }

            if (args.LinkCharts?.ContainsUri(LinkChartUri) != true)
            {
                return;
            }

            RebuildGraphEdgeAndLabelStyles();

            yFilesService.HandleRebuildOfLinkChartLayerUri2BackingFieldNames(LinkChartMapping);

            UpdateLinkChartRelationshipState();

            await UpdateIntelDefaultGraph();

            // This is true when LinkChartRelationshipCount differs from the number of listed
            // charts with this URI. For example, a count of 3 against one matching chart gives
            // true, which is passed as the first argument to LoadDiagramData.
            var commandTemplates1 = LinkChartRelationshipCount != 
                                    args.LinkCharts.Count(p => p.URI.Equals(LinkChartUri));

            if (!IsPaused)
            {
                ProHelper.NonAwaitCall(LoadDiagramData(commandTemplates1, false));
            }
        }
    }
}
