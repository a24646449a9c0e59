/*
 * Builds and maintains the yFiles graph behind the link chart pane, including node size caching,
 * loading native links as edges, layout-fixing flags, edge styles, filtering by link count, ribbon
 * states and event wiring. InitializeYWorksAsync must run first: it creates the filtered graph
 * shown in the control and registers the mappers on FullGraph that the mapper properties,
 * IsFixedPartial, IsFixedMoved and LoadYWorksLinks read later. ApplyLayoutFromSetter and
 * ClearAllMappers reset those flags to their defaults before a layout runs. The filter predicate
 * counts links on FullGraph, and UpdateLinkChartFilterGraphAsync re-evaluates it after the
 * debounced filter settings change. HookEventsForYWorks attaches graph, selection and input-mode
 * handlers once FullGraph and the control both exist.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Common.Services;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Intelligence.yFiles.Helpers;
using static ArcGIS.Desktop.Intelligence.yFiles.Helpers.GraphStyler;
using ArcGIS.Desktop.Intelligence.yFiles.InputModes;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;
using yWorks.Layout;
using yWorks.Layout.Tree;
using yWorks.Utils;
using ExtensionsForLinkChart = ArcGIS.Desktop.Intelligence.yFiles.Extensions.ExtensionsForLinkChart;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using IntelService = ArcGIS.Desktop.Intelligence.Services.IntelService;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal partial class LinkChartMapPaneViewModel
    {
        #region private methods

        /// <summary>
        /// Returns a cached size when one exists and measures the node only on a miss. The key
        /// holds the chart URI, node set URI, shown label and scaled preview size, and the label
        /// part is empty when labels are hidden. For example, two hidden-label nodes from the same
        /// node set with the same preview size share one entry and are measured once, while showing
        /// labels gives each distinct name its own entry.
        /// </summary>
        private static yWorks.Geometry.SizeD GetOrGenerateNodePreferredSize(string linkChartUri, yWorks.Controls.IRenderContext renderContext, LinkChartNodeViewModel nodeViewModel)
        {
            yWorks.Geometry.SizeD nodeSizeD;
            string displayLabel = nodeViewModel.DisplayNodeLabel ? nodeViewModel.FullName : "";
            // The chart URI in the key keeps sizes for different link charts from mixing, since
            // the method is static and so is the cache it reads.
            var nodePreferredSizeKey = (LinkChartUri: linkChartUri, nodeViewModel.NodeSetUri, DisplayNodeLabel: displayLabel, nodeViewModel.PreviewImageHeightScaled, nodeViewModel.PreviewImageWidthScaled);
            if (_displayLabelLength2nodePreferredSizeD.ContainsKey(nodePreferredSizeKey))
            {
                nodeSizeD = _displayLabelLength2nodePreferredSizeD[nodePreferredSizeKey];
            }
            else
            {
                nodeSizeD = GetNodePreferredSize(renderContext, nodeViewModel, NodeStyler.DefaultNodeStyle);
                _displayLabelLength2nodePreferredSizeD.Add(nodePreferredSizeKey, nodeSizeD);
            }
            return nodeSizeD;
        }
        #endregion
        /// <summary>
        /// Returns without doing anything when there is no FullGraph or link chart mapping, or when
        /// the delegate mapper is missing because InitializeYWorksAsync has not run. Otherwise it
        /// fetches link data from native code and adds it as edges, tracing the time of each step.
        /// </summary>
        private async Task LoadYWorksLinks()
        {
            long starttime = Stopwatch.GetTimestamp();
            if (FullGraph == null)
            {
                return;
            }
            if (LinkChartMapping is not { } linkChart)
            {
                return;
            }
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Debug, "Get link chart nodes");

            if (GraphLinkChartNodesDelegateMapper == null)
            {
                return;
            }
            AnimationMessage = LinkChartMapPaneViewRes.MsgLoadingLinks;
            starttime = Stopwatch.GetTimestamp();
            // The native query runs inside QueuedTask.Run, the ArcGIS Pro worker thread, and the
            // method awaits it before adding edges.
            IntelLinkChartLinkData intelLinkData = await QueuedTask.Run(() =>
                                                                            Common.Services.IntelService.GetLinkChartLinkData(Project.Current.ID, MapURI, linkChart.URI));
            Trace.WriteLine($"Native GetTempLinks : {(Stopwatch.GetElapsedTime(starttime)).TotalMilliseconds}");
            starttime = Stopwatch.GetTimestamp();
            await AddEdgesFromNative(intelLinkData);
            Trace.WriteLine($"Native Links added as Edges : {(Stopwatch.GetElapsedTime(starttime)).TotalMilliseconds}");
        }

        /// <summary>
        /// Removes every edge whose link set URI is in relationshipIds, and only when the notice is
        /// for this pane's link chart.
        /// </summary>
        private void RemoveEdgesByRelationshipId(string linkChartUri, List<string> relationshipIds)
        {
            //if relationship was deleted, we need to remove the links with this linkset uri
            //for multiple linkset case. If one of them is deleted, other ones are not.
            if (!IsSameLinkChart(linkChartUri))
            {
                return;
            }
            // The graph is bound to the control, so removal is marshalled to the UI thread.
            Utilities.RunOnUIThread(() =>
            {
                // The matches are copied into a list first because removing edges while
                // enumerating FullGraph.Edges would change the collection being enumerated.
                List<yWorks.Graph.IEdge> linksToRemove = FullGraph.Edges.Where(p => relationshipIds.Contains(p.GetLinkSetUri())).ToList();
                for (int i = 0; i < linksToRemove.Count; i++)
                {
                    yWorks.Graph.IEdge edge = linksToRemove[i];
                    FullGraph.Remove(edge);
                }
            });
        }

        private void InitializeYWorksAsync()
        {
            long startTime = Stopwatch.GetTimestamp();

            // The wrapper filters nodes with FilterGraphNodePredicate and gets no edge predicate.
            FilteredGraph = new yWorks.Graph.FilteredGraphWrapper(new yWorks.Graph.DefaultGraph(), FilterGraphNodePredicate, null);

            // Every access to YWorksGraphControl in this method is skipped in test mode.
            if (!FrameworkApplication.TestMode)
            {
                YWorksGraphControl.Graph = FilteredGraph;
            }

            // These mappers must be registered on FullGraph before the mapper properties below are
            // read, because those properties only look up what is registered here.
            FullGraph.CreateLinkChartNodeMapper();
            FullGraph.CreatePartialNodesMapper();
            FullGraph.CreatePartialEdgesMapper();
            FullGraph.CreateMovedNodesMapper();
            FullGraph.CreateMovedEdgesMapper();
            FullGraph.CreateGraphLinkChartNodesDelegateMapper();

            // Partial flags default to true and moved flags to false, so any item never written to
            // a mapper counts as not fixed by both IsFixedPartial and IsFixedMoved.
            if (PartialNodesMapper is yWorks.Graph.DictionaryMapper<yWorks.Graph.INode, bool> partialNodesMapper)
            {
                partialNodesMapper.DefaultValue = true;
            }
            if (PartialEdgesMapper is yWorks.Graph.DictionaryMapper<yWorks.Graph.IEdge, bool> partialEdgesMapper)
            {
                partialEdgesMapper.DefaultValue = true;
            }
            if (MovedNodesMapper is yWorks.Graph.DictionaryMapper<yWorks.Graph.INode, bool> movedNodesMapper)
            {
                movedNodesMapper.DefaultValue = false;
            }
            if (MovedEdgesMapper is yWorks.Graph.DictionaryMapper<yWorks.Graph.IEdge, bool> movedEdgesMapper)
            {
                movedEdgesMapper.DefaultValue = false;
            }

            if (!FrameworkApplication.TestMode)
            {
                YWorksGraphControl.HandleMissingMouseEvents = MissingMouseEventPolicy.GenerateInputModeEvents;
            }
            // Both graphs carry the same document info, made of the chart URI (null if there is no
            // mapping) and the build number.
            FullGraph.Tag = new LinkChartDocumentInfo(LinkChartMapping?.URI, ProDiagnosticsEventLogger.Instance.AssemblyBuildNumber);
            FilteredGraph.Tag = FullGraph.Tag;

            if (!FrameworkApplication.TestMode)
            {
                YWorksGraphControl.HighlightIndicatorManager.Enabled = false;
            }
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Information, "Performance", "LinkChart.Load", "InitializeYWorksAsync", Convert.ToUInt32((Stopwatch.GetElapsedTime(startTime)).TotalMilliseconds));
            if (!FrameworkApplication.TestMode)
            {
                YWorksGraphControl.FocusIndicatorManager.Enabled = false;
            }
        }

        /// <summary>
        /// None of these properties cache anything: each read fetches the mapper currently
        /// registered on FullGraph.
        /// </summary>
        private yWorks.Graph.IMapper<yWorks.Graph.INode, LinkChartNode> LinkChartNodeMapper => FullGraph.GetLinkChartNodeMapper();

        private yWorks.Graph.IMapper<yWorks.Graph.IGraph, List<LinkChartNode>> GraphLinkChartNodesDelegateMapper => FullGraph.GetGraphLinkChartNodesDelegateMapper();

        private yWorks.Graph.IMapper<yWorks.Graph.INode, bool> PartialNodesMapper => FullGraph.GetPartialNodesMapper();
        private yWorks.Graph.IMapper<yWorks.Graph.IEdge, bool> PartialEdgesMapper => FullGraph.GetPartialEdgesMapper();

        private yWorks.Graph.IMapper<yWorks.Graph.INode, bool> MovedNodesMapper => FullGraph.GetMovedNodesMapper();
        private yWorks.Graph.IMapper<yWorks.Graph.IEdge, bool> MovedEdgesMapper => FullGraph.GetMovedEdgesMapper();

        #region ApplyLayout

        /// <summary>
        /// An item is fixed for a partial layout when its partial flag is false. Because the flag
        /// defaults to true, only items explicitly set to false are fixed. Labels, ports, bends and
        /// other items are never fixed.
        /// </summary>
        private bool IsFixedPartial(yWorks.Graph.IModelItem item)
        {
            return item switch
            {
                yWorks.Graph.IEdge edge => !PartialEdgesMapper[edge],
                yWorks.Graph.INode node => !PartialNodesMapper[node],
                _ => false
            };
        }

        /// <summary>
        /// An item is fixed when it is marked as moved, and only nodes and edges can be marked.
        /// </summary>
        private bool IsFixedMoved(yWorks.Graph.IModelItem item)
        {
            return item switch
            {
                yWorks.Graph.INode node => MovedNodesMapper[node],
                yWorks.Graph.IEdge edge => MovedEdgesMapper[edge],
                _ => false
            };
        }

        /// <summary>
        /// Clears the user-moved flag and all four mappers so the next layout treats every item as
        /// free. The layout then starts without being awaited, and is skipped while loading. The
        /// catch logs only exceptions raised before ApplyLayout returns its task.
        /// </summary>
        private void ApplyLayoutFromSetter()
        {
            try
            {
                _hasMovedNodesByUser = false;
                ClearAllMappers();
                if (!IsLoading)
                {
                    Helpers.ProHelper.NonAwaitCall(ApplyLayout(true));
                }
            }
            catch (Exception exception)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogException(exception);
            }
        }

        /// <summary>
        /// After clearing, lookups fall back to the defaults set in InitializeYWorksAsync: partial
        /// true and moved false.
        /// </summary>
        private void ClearAllMappers()
        {
            ExtensionsForIGraph.ClearMapper(PartialNodesMapper);
            ExtensionsForIGraph.ClearMapper(PartialEdgesMapper);
            ExtensionsForIGraph.ClearMapper(MovedNodesMapper);
            ExtensionsForIGraph.ClearMapper(MovedEdgesMapper);
        }
        #endregion

        internal void ZoomInFixed()
        {
            // Runs the WPF navigation command against the control, so the control's own zoom
            // handling applies.
            NavigationCommands.IncreaseZoom.Execute(null, YWorksGraphControl);
        }

        internal void ZoomOutFixed()
        {
            NavigationCommands.DecreaseZoom.Execute(null, YWorksGraphControl);
        }

        internal void FitGraphBounds()
        {
            GraphControl.FitGraphBoundsCommand.Execute(null, YWorksGraphControl);
        }

        /// <summary>
        /// Maps the CIM algorithm to a layout name and returns the first layout item whose name
        /// matches exactly, using a case-sensitive comparison. It returns null when the algorithm
        /// has no name, when Layouts is null or when nothing matches.
        /// </summary>
        private LayoutItem GetIntelLayoutItem(ArcGIS.Core.CIM.LinkChartLayoutAlgorithm layoutAlgorithm)
        {
            string layoutName = Helpers.ExtensionsForLinkChart.SharedCIMAndMappingConversions.GetIntelLayoutAlgorithm(layoutAlgorithm);

            if (string.IsNullOrWhiteSpace(layoutName))
            {
                return null;
            }
            return Layouts?.FirstOrDefaultEx(p => p.LayoutName.Equals(layoutName));
        }

        private Task SetLayoutAsync(ArcGIS.Core.CIM.LinkChartLayoutAlgorithm layoutAlgorithm)
        {
            // Runs on the UI thread. An algorithm with no matching layout item returns early and
            // leaves the current layout and its state untouched.
            return Utilities.StartOnUIThread(() =>
            {
                long startTime = Stopwatch.GetTimestamp();

                LayoutItem layoutItem = GetIntelLayoutItem(layoutAlgorithm);
                if (layoutItem == null)
                {
                    return;
                }

                IntelDefaultGraph = null; //this is needed to initialize the layout in ApplyLayout(..), 3.9.22
                LinkChartMapping.IsGraphMLDirty = true; //this is needed to initialize the layout in ApplyLayout(..), 3.9.22
                // CurrentLayoutItem is assigned only after the two resets above.
                CurrentLayoutItem = layoutItem;
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Information, "Performance", "LinkChart.Load", "SetLayout", Convert.ToUInt32((Stopwatch.GetElapsedTime(startTime)).TotalMilliseconds));
            }, DispatcherPriority.Normal, true);
        }
        /// <summary>
        /// Ignores calls for other link charts. An empty or whitespace URI restores the graph's
        /// default edge style and clears the current link set. A URI with no stored styles returns
        /// early and keeps the previous link set. A known URI becomes current and its default style
        /// is given to the create-edge input mode, so newly drawn links use it.
        /// </summary>
        internal void SetEdgeStyleWithLinkSetUri(string linkChartUri, string linkSetUri)
        {
            if (!IsSameLinkChart(linkChartUri))
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(linkSetUri))
            {
                FullGraph.EdgeDefaults.Style = EdgeStyler.DefaultEdgeStyle;
                CurrentLinkSetUri = "";
                return;
            }
            if (!CurrentLinkChartEdgeStyles.ContainsKey(linkSetUri))
            {
                return;
            }
            CurrentLinkSetUri = linkSetUri;
            (var defaultStyle, var selectedStyle, var hoverStyle, var labelStyle, var labelModel) = CurrentLinkChartEdgeStyles[linkSetUri];
            if (YWorksGraphControl.InputMode is GraphEditorInputMode inputMode)
            {
                inputMode.CreateEdgeInputMode.EdgeDefaults.Style = defaultStyle;
                // Hit testables are set again after the create-edge default style changes.
                LinkChartService.yFilesService.SetCreateEdgeInputModeHitTestables(inputMode);
            }
        }

        /// <summary>
        /// The two framework states are set separately. Selecting only links activates the
        /// selection state but deactivates the node selection state.
        /// </summary>
        internal void UpdateLinkChartSelectionState()
        {
            if(FrameworkApplication.TestMode)
            {
                return;
            }
            if (GraphHasSelection)
            {
                FrameworkApplication.State.Activate("esri_intel_linkchart_has_selection_state");
            }
            else
            {
                FrameworkApplication.State.Deactivate("esri_intel_linkchart_has_selection_state");
            }

            if (GraphHasNodeSelection)
            {
                FrameworkApplication.State.Activate("esri_intel_linkchart_has_node_selection_state");
            }
            else
            {
                FrameworkApplication.State.Deactivate("esri_intel_linkchart_has_node_selection_state");
            }
        }
        /// <summary>
        /// When the chart has no relationships, an active draw-link tool is switched to Pan before
        /// the link sets state is deactivated. This method has no test-mode guard.
        /// </summary>
        internal void UpdateLinkChartRelationshipState()
        {
            if (LinkChartMapping?.Relationships?.Any() ?? false)
            {
                FrameworkApplication.State.Activate("esri_intel_linkchart_has_link_sets_state");
            }
            else
            {
                if (DrawLinkToolEnabled)
                {
                    OnSetToolLinkChartCommandYWorks("Pan");
                }
                FrameworkApplication.State.Deactivate("esri_intel_linkchart_has_link_sets_state");
            }
        }

        //https://stackoverflow.com/questions/6165759/timer-is-reset-on-each-event
        //Avoid race conditions
        private void LinkChartFilterByLinksVMOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each property change restarts a 500 ms wait, so a burst of filter edits triggers one
            // refilter after the edits stop.
            _linkChartFilterByLinksDebounceDispatcher.Debounce(500, new Action(() =>
            {
                ProHelper.NonAwaitCall(UpdateLinkChartFilterGraphAsync);
            }));
        }
        /// <summary>
        /// NodePredicateChanged makes the wrapper re-run the node predicate. The readouts are
        /// refreshed next, then the map links and the map selection are updated in that order, each
        /// awaited.
        /// </summary>
        internal async Task UpdateLinkChartFilterGraphAsync()
        {
            //https://yworks.com/yfiles-for-wpf/api/2.4.0/html/T_yWorks_Graph_FilteredGraphWrapper.htm
            FilteredGraph?.NodePredicateChanged();
            NotifyPropertyChanged("LinkChartNodesReadout");
            NotifyPropertyChanged("LinkChartLinksReadout");
            NotifyPropertyChanged(nameof(HasNodesVisible));
            NotifyPropertyChanged(nameof(HasNoNodesVisibleAndInitialized));
            await ShowLinksOnMapAsync();
            await CheckForMapSelectionAsync();
        }
        /// <summary>
        /// Every node is shown unless filtering by links is on.
        /// </summary>
        private bool FilterGraphNodePredicate(yWorks.Graph.INode node)
        {
            bool showNode = true;
            if (LinkChartFilterByLinksVM.FilterByLinks)
            {
                showNode = FilterGraphNodePredicateByLinks(node);
            }
            return showNode;
        }
        private bool FilterGraphNodePredicateByLinks(yWorks.Graph.INode node)
        {
            if (!LinkChartFilterByLinksVM.FilterByLinks)
            {
                return true;
            }
            // Degree is counted on FullGraph, so links to nodes hidden by the filter still count.
            // With MinLinks at 3, a node with two links is hidden and a node with three is shown.
            // A null FullGraph counts as degree 0.
            int degree = FullGraph?.Degree(node) ?? 0;
            // When filtering by links is on but the minimum-links option is off, every node
            // passes.
            return !LinkChartFilterByLinksVM.FilterByMinLinks || degree >= LinkChartFilterByLinksVM.MinLinks;
        }
        /// <summary>
        /// The sender is ignored. The method is derived only from the keyboard modifiers held at
        /// the moment of the call.
        /// </summary>
        private static Mapping.SelectionCombinationMethod CurrentSelectionCombinationMethod(object sender)
        {
            return LinkChartService.yFilesService.GetLinkChartSelectionCombinationMethod(Keyboard.Modifiers);
        }

        /// <summary>
        /// Every handler is removed first, so calling this again never subscribes twice, and
        /// passing false only detaches them. The input-mode handlers attach only to the mode set at
        /// the time of the call, so replacing the input mode requires calling this again.
        /// </summary>
        private void HookEventsForYWorks(bool hook = true)
        {
            if (FrameworkApplication.TestMode)
            {
                return;
            }
            // Nothing is wired until both the graph and the control exist.
            if (FullGraph == null || YWorksGraphControl == null)
            {
                return;
            }
            // At most one of these casts succeeds, and neither succeeds if the control uses
            // another input mode.
            GraphEditorInputMode editorMode = YWorksGraphControl.InputMode as GraphEditorInputMode;

            AnalysisInputMode analysisMode = YWorksGraphControl.InputMode as AnalysisInputMode;

            YWorksGraphControl.Selection.ItemSelectionChanged -= Selection_ItemSelectionChanged;
            FullGraph.EdgeCreated -= Graph_EdgeCreated;
            FullGraph.BendLocationChanged -= Graph_BendLocationChanged;
            FullGraph.BendRemoved -= Graph_BendRemoved;
            FullGraph.EdgeRemoved -= Graph_EdgeRemoved;
            FullGraph.LabelAdded -= Graph_LabelAdded;
            FullGraph.LabelRemoved -= Graph_LabelRemoved;
            FullGraph.LabelTextChanged -= Graph_LabelTextChanged;
            if (editorMode != null)
            {
                editorMode.MultiSelectionStarted -= EditorMode_OnMultiSelectionStarted;
                editorMode.MultiSelectionFinished -= EditorMode_MultiSelectionFinished;
                editorMode.CanvasClicked -= YWorksSelectionClearSelectionOnCanvasClicked;
                // Both move modes share the same drag-finished handler, so a drag ends the same
                // way whether or not the dragged items were selected.
                editorMode.MoveInputMode.DragFinished -= MoveInputModeOnDragFinished;
                editorMode.MoveUnselectedInputMode.DragFinished -= MoveInputModeOnDragFinished;
            }
            if (analysisMode != null)
            {
                analysisMode.MultiSelectionStarted -= EditorMode_OnMultiSelectionStarted;
                analysisMode.MultiSelectionFinished -= EditorMode_MultiSelectionFinished;
                analysisMode.CanvasClicked -= YWorksSelectionClearSelectionOnCanvasClicked;
            }

            if (hook)
            {
                YWorksGraphControl.Selection.ItemSelectionChanged += Selection_ItemSelectionChanged;
                FullGraph.EdgeCreated += Graph_EdgeCreated;
                FullGraph.BendLocationChanged += Graph_BendLocationChanged;
                FullGraph.BendRemoved += Graph_BendRemoved;
                FullGraph.EdgeRemoved += Graph_EdgeRemoved;
                FullGraph.LabelAdded += Graph_LabelAdded;
                FullGraph.LabelRemoved += Graph_LabelRemoved;
                FullGraph.LabelTextChanged += Graph_LabelTextChanged;
                if (editorMode != null)
                {
                    editorMode.MultiSelectionStarted += EditorMode_OnMultiSelectionStarted;
                    editorMode.MultiSelectionFinished += EditorMode_MultiSelectionFinished;
                    editorMode.CanvasClicked += YWorksSelectionClearSelectionOnCanvasClicked;
                    editorMode.MoveInputMode.DragFinished += MoveInputModeOnDragFinished;
                    editorMode.MoveUnselectedInputMode.DragFinished += MoveInputModeOnDragFinished;
                }
                if (analysisMode != null)
                {
                    analysisMode.MultiSelectionStarted += EditorMode_OnMultiSelectionStarted;
                    analysisMode.MultiSelectionFinished += EditorMode_MultiSelectionFinished;
                    analysisMode.CanvasClicked += YWorksSelectionClearSelectionOnCanvasClicked;
                }
            }
        }
    }
}
