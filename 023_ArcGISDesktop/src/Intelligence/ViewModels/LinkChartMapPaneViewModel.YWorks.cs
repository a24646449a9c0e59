/*
 * Drives the yFiles graph control behind a link chart pane: it reports node, edge and selection
 * counts, runs layouts, exports the graph, switches interaction tools and installs edge and
 * highlight styling. The three layout requests (full, selection-only and edge-only) each build a
 * LayoutConfiguration through the layout service and pass it to RunLayout. RunLayout stops any
 * running executor, publishes a start event, raises the loading flags and starts a LayoutExecutor.
 * That executor's LayoutFinished handler lowers the flags, publishes completion and carries out
 * any deferred cleanup. Tool switching tears down the current input mode and its event hooks
 * before installing the new mode and hooking events again. Edge styles are cached per link set URI
 * in CurrentLinkChartEdgeStyles, which the edge selection indicator factory reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Intelligence.yFiles.Helpers;
using ArcGIS.Desktop.Intelligence.yFiles.InputModes;
using ArcGIS.Desktop.Intelligence.yFiles.Styles.Virtualization;
using ArcGIS.Desktop.Intelligence.yFiles.Styles.Wrapper;
using ArcGIS.Desktop.Internal.Intelligence;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Internal.Intelligence.yFiles.Models;
using ArcGIS.Desktop.Internal.Mapping;
using Microsoft.Win32;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.GraphML;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using yWorks.Layout;

namespace ArcGIS.Desktop.Intelligence.ViewModels;

internal partial class LinkChartMapPaneViewModel : ArcGIS.Desktop.Mapping.TOCMapPaneProviderPane
{
    internal int NodeCountFilteredGraph => FilteredGraph?.Nodes.Count ?? 0;

    internal int LinkCountFullGraph => FullGraph?.Edges.Count ?? 0;

    internal int LinkCountFilteredGraph => FilteredGraph?.Edges.Count ?? 0;

    /// <summary>
    /// When there is no graph control, a new empty GraphSelection is returned on each read, so the
    /// Has* and Count properties below read zero instead of throwing.
    /// </summary>
    private IGraphSelection GraphSelection => YWorksGraphControl?.Selection ?? new GraphSelection();

    private bool GraphHasSelection => GraphSelection.Count > 0;

    private bool GraphHasNodeSelection => (GraphSelection.SelectedNodes?.Count ?? 0) > 0;

    private bool GraphHasEdgeSelection => (GraphSelection.SelectedEdges?.Count ?? 0) > 0;

    public int SelectedNodeCount => GraphSelection.SelectedNodes?.Count ?? 0;

    /// <summary>
    /// Keyed by link set URI. Each tuple holds the normal, highlight and no-hit edge styles plus
    /// the label style and label placement parameter. The selection indicator factory uses the
    /// highlight style. SetProperty raises change notification on assignment.
    /// </summary>
    internal Dictionary<string, (IEdgeStyle EdgeStyle, IEdgeStyle EdgeHighlightStyle, IEdgeStyle EdgeNoHitStyle, ILabelStyle LabelStyle, ILabelModelParameter LabelModelParameter)> CurrentLinkChartEdgeStyles
    {
        get
        {
            return _currentLinkChartEdgeStyles;
        }
        private set
        {
            SetProperty(ref _currentLinkChartEdgeStyles, value, "CurrentLinkChartEdgeStyles");
        }
    }

    internal void ClearSelection()
    {
        // The clear event carries this chart's URI so listeners can tell which chart it concerns,
        // and the local selection state is then recomputed.
        LinkChartSelectionClearedEvent.Publish(new LinkChartSelectionClearedEventArgs(LinkChartUri));
        UpdateLinkChartSelectionState();
    }

    internal bool IsSameLinkChart(string linkChartUri)
    {
        // Returns false when either URI is null or blank, so two blank URIs never match. Otherwise
        // the comparison ignores case, so "A/b" and "a/B" match.
        if (!string.IsNullOrWhiteSpace(linkChartUri) && !string.IsNullOrWhiteSpace(LinkChartUri))
        {
            return string.Equals(linkChartUri, LinkChartUri, StringComparison.OrdinalIgnoreCase);
        }
        return false;
    }

    private async Task RunLayout(LayoutConfiguration layout)
    {
        if (!HasNodesVisible)
        {
            return;
        }
        // Taken before the old executor is stopped, so the logged duration covers stopping it as
        // well as the new layout.
        long startTime = Stopwatch.GetTimestamp();
        // Awaited so only one LayoutExecutor works on the control at a time.
        await StopLayoutExecutor();
        // When no progressor source exists yet, one is created here and _resetCancelToken tells
        // the finish handler to release it. A source that already existed is left alone.
        if (_cancelableProgressorSource == null)
        {
            ResetCancelableProgressorSource();
            _resetCancelToken = true;
        }
        LinkChartLayoutStartedEvent.Publish(new LinkChartLayoutEventArgs(LinkChartUri));
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Trace, "Start: Apply layout of link chart " + LinkChartUri);
        IsRunningLayout = true;
        IsDiagramLoaded = false;
        IsLoading = true;
        // Runs the layout off the UI thread. The viewport animates for half a second only when the
        // pane content is visible and animation was requested; otherwise the duration is zero and
        // the result appears at once.
        LayoutExecutor layoutExecutor = new LayoutExecutor(YWorksGraphControl, layout.LayoutAlgorithmToApply)
        {
            RunInThread = true,
            AnimateViewport = layout.AnimateViewPort,
            EasedAnimation = true,
            Duration = ((((UIElement)base.Content).IsVisible && layout.AnimateViewPort) ? TimeSpan.FromSeconds(0.5) : TimeSpan.FromSeconds(0L)),
            LayoutData = layout.LayoutDataToApply
        };
        // Subscribed before Start so the finish handler always lowers the flags raised above.
        layoutExecutor.LayoutFinished += LayoutExecutorOnLayoutFinished;
        // Kept so StopLayoutExecutor can halt this run if a later layout or a pause arrives.
        _layoutExecutor = layoutExecutor;
        AnimationMessage = LinkChartMapPaneViewRes.MsgApplyingLayout;
        await layoutExecutor.Start();
        // Elapsed milliseconds are converted to an unsigned integer for the performance entry.
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Performance, "Performance", "LinkChart.Load", "RunLayout", Convert.ToUInt32(Stopwatch.GetElapsedTime(startTime).TotalMilliseconds));
    }

    /// <summary>
    /// The flag is inverted: interactive layout on means not paused. The work runs on the UI thread
    /// and acts only when the paused state actually changes. Entering the paused state stops any
    /// running layout.
    /// </summary>
    private Task SetInteractiveLayoutModeAsync(bool newInteractiveLayoutModeValue)
    {
        bool newIsPaused = !newInteractiveLayoutModeValue;
        return Utilities.StartOnUIThread(delegate
        {
            if (newIsPaused != IsPaused)
            {
                IsPaused = newIsPaused;
                if (IsPaused)
                {
                    StopLayoutExecutor();
                }
            }
        }, DispatcherPriority.Normal, forceAsync: false);
    }

    /// <summary>
    /// Runs when a layout ends, including failed runs: an exception is only logged, and the flags
    /// are still reset. IsDiagramLoaded becomes true if any node exists, visible or hidden. A
    /// progressor source created by RunLayout is released, and a pending RebuildLayouts request
    /// runs once here before its flag is cleared.
    /// </summary>
    private void LayoutExecutorOnLayoutFinished(object sender, LayoutEventArgs args)
    {
        if (args.Exception != null)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(args.Exception, "LayoutExecutorOnLayoutFinished");
        }
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Trace, "End: Apply layout of link chart " + LinkChartUri);
        IsLoading = false;
        IsDiagramLoaded = HasNodesVisibleOrHidden;
        IsRunningLayout = false;
        LinkChartLayoutCompletedEvent.Publish(new LinkChartLayoutEventArgs(LinkChartUri));
        if (_resetCancelToken)
        {
            NullCancelableProgressorSource();
            _resetCancelToken = false;
        }
        if (_rebuildLayouts)
        {
            RebuildLayouts();
            _rebuildLayouts = false;
        }
        args.Handled = true;
    }

    private Task ApplyLayout(bool animateViewport = true)
    {
        if (!HasNodesVisible)
        {
            return Task.CompletedTask;
        }
        // Any pinned partial node turns on strict layout bounds, and any pinned partial edge turns
        // on permuting connected components. For example, one pinned node and no pinned edges
        // gives strict bounds true and permute false.
        bool useStrictLayoutBounds = FilteredGraph.Nodes.Any(IsFixedPartial);
        bool permuteConnectedComponents = FilteredGraph.Edges.Any(IsFixedPartial);
        LayoutConfiguration layoutConfiguration = LinkChartService.yFilesService.LayoutService.GetLayoutAlgorithm(FilteredGraph, GraphSelection, CurrentLayoutItem, useStrictLayoutBounds, permuteConnectedComponents, animateViewport);
        // The caller's animation choice is written onto the returned configuration regardless of
        // what the service set.
        layoutConfiguration = layoutConfiguration with
        {
            AnimateViewPort = animateViewport
        };
        return RunLayout(layoutConfiguration);
    }

    /// <summary>
    /// Returns a completed task unless nodes are visible, some nodes are selected and the algorithm
    /// maps to a layout item. The selected nodes are then marked fixed in PartialNodesMapper and
    /// recorded as moved by the user before the selection layout runs.
    /// </summary>
    internal Task ApplyLayoutSelectionOnly(LinkChartLayoutAlgorithm layoutAlgorithm)
    {
        if (!HasNodesVisible)
        {
            return Task.CompletedTask;
        }
        if (!GraphHasNodeSelection)
        {
            return Task.CompletedTask;
        }
        LayoutItem intelLayoutItem = GetIntelLayoutItem(layoutAlgorithm);
        if (intelLayoutItem == null)
        {
            return Task.CompletedTask;
        }
        LinkChartService.yFilesService.SetFixed(GraphSelection.SelectedNodes, true, PartialNodesMapper);
        _hasMovedNodesByUser = true;
        LayoutConfiguration layoutConfiguration = LinkChartService.yFilesService.LayoutService.GetSelectionLayoutAlgorithm(GraphSelection, intelLayoutItem, true, false);
        return RunLayout(layoutConfiguration);
    }

    private Task ApplyLayoutEdgeOnly()
    {
        if (!HasNodesVisible)
        {
            return Task.CompletedTask;
        }
        // An edge-only layout is built only when some filtered node is IsFixedMoved; otherwise an
        // empty configuration is used.
        LayoutConfiguration layoutConfiguration = (FilteredGraph.Nodes.Any(IsFixedMoved) ? LinkChartService.yFilesService.LayoutService.GetEdgeOnlyLayoutAlgorithm(MovedNodesMapper, MovedEdgesMapper, CurrentLayoutItem) : new LayoutConfiguration(null, null, false));
        // An empty configuration, whether built here or returned by the service, means there is
        // nothing to lay out, so no layout run starts.
        if (layoutConfiguration.LayoutAlgorithmToApply == null && layoutConfiguration.LayoutDataToApply == null)
        {
            return Task.CompletedTask;
        }
        return RunLayout(layoutConfiguration);
    }

    internal void Export()
    {
        // GraphML is the default extension. The filter offers GraphML, PNG and XPS.
        SaveFileDialog root = new SaveFileDialog
        {
            DefaultExt = "graphml",
            Filter = "GraphML files|*.graphml|PNG files|*.png|Xml Paper Specification|*.xps"
        };
        SaveFileDialogProxy saveFileDialog = new SaveFileDialogProxy(root);
        Export(YWorksGraphControl, saveFileDialog);
    }

    internal void Export(GraphControl graphControl, ISaveFileDialog saveFileDialog)
    {
        // Returns silently when there is no graph, no dialog, or the user cancels the dialog.
        if (graphControl?.Graph == null || saveFileDialog == null || !saveFileDialog.ShowDialog())
        {
            return;
        }
        try
        {
            using ProgressDialog progDlgService = new ProgressDialog(LinkChartRes.ExportingLinkChart, false);
            using ProgressorSource progSource = new ProgressorSource(progDlgService);
            Progressor prog = progSource.Progressor;
            prog.Message = string.Format(LinkChartRes.ExportingCaptionFormat, base.Caption);
            prog.Status = string.Empty;
            // The progress dialog stays up for the whole export and is closed when the using scope
            // ends.
            progDlgService.Show();
            // The format is chosen from the file name extension, ignoring case. Any name that ends
            // in neither the PNG nor the XPS extension is written as GraphML.
            if (saveFileDialog.FileName.EndsWith(extensionPNG, StringComparison.OrdinalIgnoreCase))
            {
                ExportYWorksPng(graphControl, saveFileDialog.FileName);
            }
            else if (saveFileDialog.FileName.EndsWith(extensionXPS, StringComparison.OrdinalIgnoreCase))
            {
                ExportYFilesXps(graphControl, saveFileDialog.FileName);
            }
            else
            {
                // The GraphML output leaves out user tags and styles for every item type, so only
                // the graph itself is written.
                graphControl.GraphMLIOHandler.SerializationPropertyOverrides.Set(SerializationProperties.DisableUserTags, GraphItemTypes.All);
                graphControl.GraphMLIOHandler.SerializationPropertyOverrides.Set(SerializationProperties.DisableStyles, GraphItemTypes.All);
                graphControl.ExportToGraphML(saveFileDialog.FileName);
            }
        }
        catch (IOException ex)
        {
            // Only IOException is caught here. The PNG and XPS helpers catch and report their own
            // errors.
            ProDiagnosticsEventLogger.Instance?.EventLogException(ex, "Export");
            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
        }
    }

    private static void ExportYFilesXps(GraphControl graphControl, string fileName)
    {
        // A null control or blank file name throws. Any failure during writing is logged and shown
        // to the user rather than rethrown.
        if (graphControl == null || string.IsNullOrWhiteSpace(fileName))
        {
            throw new ArgumentNullException();
        }
        XpsExporter exporter = new XpsExporter(GetContextConfigurator(graphControl));
        try
        {
            using FileStream fs = new FileStream(fileName, FileMode.Create);
            exporter.Export(graphControl.CanvasContext.CanvasControl, fs);
        }
        catch (Exception exception)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(exception, "ExportYFilesXps");
            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(exception.Message);
        }
    }

    private static void ExportYWorksPng(GraphControl graphControl, string fileName)
    {
        if (graphControl == null || string.IsNullOrWhiteSpace(fileName))
        {
            throw new ArgumentNullException();
        }
        try
        {
            // A transparent background keeps areas without graph content clear in the PNG.
            PixelImageExporter exporter = new PixelImageExporter(GetContextConfigurator(graphControl))
            {
                Background = Brushes.Transparent,
                OutputFormat = "image/png"
            };
            using FileStream fs = new FileStream(fileName, FileMode.Create);
            exporter.Export(graphControl, fs);
        }
        catch (Exception exception)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(exception, "ExportYWorksPng");
            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(exception.Message);
        }
    }

    /// <summary>
    /// Caps the exported size: the scale is recalculated so that height or width does not exceed
    /// 20000. The height cap applies only when the view is taller than wide. The width cap runs
    /// afterwards and can override it. For example, 30000 wide by 10000 tall is scaled for width;
    /// 25000 tall by 5000 wide is scaled for height; 25000 by 25000 gets only the width cap. The
    /// control's zoom is copied at the end.
    /// </summary>
    private static ContextConfigurator GetContextConfigurator(GraphControl graphControl)
    {
        ContextConfigurator contextConfigurator = new ContextConfigurator(graphControl.Viewport, 2.0);
        if (contextConfigurator.ViewHeight > 20000.0 && contextConfigurator.ViewHeight > contextConfigurator.ViewWidth)
        {
            contextConfigurator.Scale = contextConfigurator.CalculateScaleForHeight(20000.0);
        }
        if (contextConfigurator.ViewWidth > 20000.0)
        {
            contextConfigurator.Scale = contextConfigurator.CalculateScaleForWidth(20000.0);
        }
        contextConfigurator.Zoom = graphControl.Zoom;
        return contextConfigurator;
    }

    internal void SetTool(string toolName)
    {
        OnSetToolLinkChartCommandYWorks(toolName);
    }

    /// <summary>
    /// Tools not allowed on a locked chart are ignored. Otherwise every tool flag is cleared and
    /// the matching ribbon tool unchecked. An active analysis mode clears its results and unhooks
    /// its events, and the control's own event hooks come off before the input mode and context
    /// menu are replaced. Events are then hooked again against the new mode.
    /// </summary>
    private void OnSetToolLinkChartCommandYWorks(object param)
    {
        string tool = param.ToString();
        if (!CanSetTool(tool))
        {
            return;
        }
        // Must run before the flags are cleared, because it reads them to find the tool that was
        // active.
        UncheckCurrentTool(tool);
        DrawLinkToolEnabled = false;
        SelectToolEnabled = false;
        ZoomToolEnabled = false;
        PanToolEnabled = false;
        AnalysisToolEnabled = false;
        if (YWorksGraphControl.InputMode is AnalysisInputMode analysisInputMode)
        {
            AnalysisWindowViewModel?.ResetViewModel();
            NotifyPropertyChanged("AnalysisWindowViewModel");
            analysisInputMode.ClearGraphAnalysis();
            analysisInputMode.UnHookAllEvents();
        }
        HookEventsForYWorks(hook: false);
        YWorksGraphControl.InputMode = null;
        YWorksGraphControl.ContextMenu = null;
        switch (tool)
        {
            // "Pan" and "Viewer" both install the viewer mode.
            case "Pan":
            case "Viewer":
                PanToolEnabled = true;
                YWorksGraphControl.InputMode = new GraphViewerInputNoClickClearSelectionMode(LinkChartUri);
                break;
            case "DrawLink":
                DrawLinkToolEnabled = true;
                YWorksGraphControl.InputMode = new EditEdgeInputMode(LinkChartUri);
                // New links take the edge style of the current link set.
                SetEdgeStyleWithLinkSetUri(LinkChartUri, CurrentLinkSetUri);
                break;
            case "Zoom":
                ZoomToolEnabled = true;
                YWorksGraphControl.InputMode = new ZoomInputMode(LinkChartUri);
                break;
            case "AnalysisTool":
                AnalysisToolEnabled = true;
                // The analysis mode receives the cached edge styles.
                YWorksGraphControl.InputMode = new AnalysisInputMode(LinkChartUri, CurrentLinkChartEdgeStyles);
                NotifyPropertyChanged("AnalysisWindowViewModel");
                break;
            // Any unrecognised tool name falls back to the select and move mode, which respects
            // the lock state.
            default:
                SelectToolEnabled = true;
                YWorksGraphControl.InputMode = new SelectAndMoveInputMode(LinkChartUri, IsLocked);
                break;
        }
        HookEventsForYWorks(hook: true);
    }

    private void UncheckCurrentTool(string tool)
    {
        // The ribbon button of the active tool is unchecked unless that same tool is the one being
        // chosen.
        if (DrawLinkToolEnabled && !tool.Equals("DrawLink"))
        {
            IntelService.UnCheckToolWithDamlId("esri_intel_controls_linkChartDrawLinksTool");
        }
        if (SelectToolEnabled && !tool.Equals("Select"))
        {
            IntelService.UnCheckToolWithDamlId("esri_intel_controls_linkChartSelectTool");
        }
        if (ZoomToolEnabled && !tool.Equals("Zoom"))
        {
            IntelService.UnCheckToolWithDamlId("esri_intel_controls_linkChartRectangleZoomButton");
        }
        if (PanToolEnabled && !tool.Equals("Pan"))
        {
            IntelService.UnCheckToolWithDamlId("esri_intel_controls_linkChartNavigationButton");
        }
        if (AnalysisToolEnabled && !tool.Equals("AnalysisTool"))
        {
            IntelService.UnCheckToolWithDamlId("esri_intel_linkChartAnalysisToolButton");
        }
    }

    private bool CanSetTool(string tool)
    {
        // A locked chart accepts only Pan, Select, Zoom and AnalysisTool, so DrawLink and Viewer
        // are refused. An unlocked chart accepts any name.
        if (IsLocked && !new string[4] { "Pan", "Select", "Zoom", "AnalysisTool" }.Contains(tool))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Measures size through a single static node whose tag is overwritten on every call. A
    /// virtualization decorator is unwrapped first. The size is 100 by 100 when there is no render
    /// context or when the style is neither of the two measurable types.
    /// </summary>
    private static SizeD GetNodePreferredSize(IRenderContext renderContext, LinkChartNodeViewModel vm, INodeStyle nodeStyle)
    {
        _simpleNode.Tag = vm;
        INodeStyle innerNodeStyle = (nodeStyle is VirtualizationNodeStyleDecorator virtualizationNodeStyleDecorator) ? virtualizationNodeStyleDecorator.Style : nodeStyle;
        NodeControlNodeStyle nodeControlNodeStyle = innerNodeStyle as NodeControlNodeStyle;
        if (nodeControlNodeStyle != null && renderContext != null)
        {
            return nodeControlNodeStyle.GetPreferredSize(renderContext, _simpleNode);
        }
        WrapperNodeStyle wrapperNodeStyle = innerNodeStyle as WrapperNodeStyle;
        if (wrapperNodeStyle != null && renderContext != null)
        {
            return wrapperNodeStyle.GetPreferredSize(renderContext, _simpleNode);
        }
        return new SizeD(100.0, 100.0);
    }

    /// <summary>
    /// Default styling is applied first, then the edge selection factory and highlight styles, and
    /// finally the edge and label style cache that the selection factory reads.
    /// </summary>
    private void SetupGraphStyling()
    {
        GraphStyler.ApplyDefaultGraphStyling(FullGraph);
        FullGraph.GetDecorator().EdgeDecorator.SelectionDecorator.SetFactory(LinkChartEdgeSelectionIndicatorInstaller);
        InitializeHighlightStyles();
        RebuildGraphEdgeAndLabelStyles();
    }

    private void RebuildGraphEdgeAndLabelStyles()
    {
        // A null mapping leaves the cache null.
        CurrentLinkChartEdgeStyles = LinkChartMapping?.GetEdgeStylesLabelStylesLabelModelParameters();
        // The symbology event is published only when this pane has a chart URI.
        if (!string.IsNullOrWhiteSpace(LinkChartUri))
        {
            LinkChartRelationshipsSymbologyUpdatedEvent.Publish(new LinkChartRelationshipsSymbologyUpdatedEventArgs(LinkChartUri, CurrentLinkChartEdgeStyles));
        }
    }

    private ISelectionIndicatorInstaller LinkChartEdgeSelectionIndicatorInstaller(IEdge edge)
    {
        IEdgeStyle result = null;
        string linkSetUri = edge.GetLinkSetUri();
        // An edge with no link set URI, or with a URI not in the cache, passes a null style to the
        // installer.
        if (!string.IsNullOrWhiteSpace(linkSetUri) && CurrentLinkChartEdgeStyles.TryGetValue(linkSetUri, out (IEdgeStyle, IEdgeStyle, IEdgeStyle, ILabelStyle, ILabelModelParameter) value))
        {
            result = value.Item2;
        }
        return GraphStyler.EdgeStyler.EdgeStyleDecorationInstallerForSelection(result);
    }

    private void InitializeHighlightStyles()
    {
        System.Windows.Media.Color sourceAndTargetNodeColor = GraphStyler.NodeStyler.SourceAndTargetNodeColor;
        // One pen, in the source and target node colour at alpha 220 of 255, is shared by the node
        // and edge highlights.
        Pen pen = GraphStyler.EdgeStyler.GetEdgePen(WPFHelper.GetSolidColorBrushAsFrozen(System.Windows.Media.Color.FromArgb(220, sourceAndTargetNodeColor.R, sourceAndTargetNodeColor.G, sourceAndTargetNodeColor.B)), DashStyles.Solid, GraphStyler.EdgeStyler.DefaultThickness);
        GraphDecorator decorator = FullGraph.GetDecorator();
        // The node highlight is an unfilled ellipse outline drawn 5 units outside the node.
        ShapeNodeStyle nodeStyle = new ShapeNodeStyle
        {
            Shape = ShapeNodeShape.Ellipse,
            Pen = pen,
            Brush = null
        };
        NodeStyleDecorationInstaller implementation = new NodeStyleDecorationInstaller
        {
            NodeStyle = nodeStyle,
            Margins = new InsetsD(5.0),
            ZoomPolicy = StyleDecorationZoomPolicy.Mixed
        };
        decorator.NodeDecorator.HighlightDecorator.SetImplementation(implementation);
        Arrow arrow = new Arrow
        {
            Type = ArrowType.Circle,
            CropLength = 5.0
        };
        // The edge highlight redraws the edge smoothed, with circle markers at both ends cropped 5
        // units back.
        PolylineEdgeStyle edgeStyle = new PolylineEdgeStyle
        {
            Pen = pen,
            TargetArrow = arrow,
            SourceArrow = arrow,
            SmoothingLength = 30.0
        };
        EdgeStyleDecorationInstaller implementation2 = new EdgeStyleDecorationInstaller
        {
            EdgeStyle = edgeStyle,
            ZoomPolicy = StyleDecorationZoomPolicy.Mixed
        };
        decorator.EdgeDecorator.HighlightDecorator.SetImplementation(implementation2);
    }
}
