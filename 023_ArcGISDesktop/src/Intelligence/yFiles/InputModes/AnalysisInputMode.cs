/*
 * Drives a link chart viewer while a graph analysis is active, turning pub-sub analysis events
 * into changes on the yFiles graph. A settings-updated event creates, replaces or drops one
 * analysis configuration object chosen by the analysis method; that object then marks the graph,
 * answers node clicks and runs the analysis. The other events clear markings, redraw marks, select
 * result nodes or zoom to them, and most check first that a configuration exists and that the
 * event targets this chart's URI. Initialize must run before events arrive, since it hooks both
 * the yFiles handlers and the pub-sub subscriptions, and UnHookAllEvents or the finalizer removes
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using static ArcGIS.Desktop.Intelligence.Services.CoreService;
using static ArcGIS.Desktop.Intelligence.Services.LinkChartService;
using ArcGIS.Desktop.Intelligence.yFiles.Analysis;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using LinkChartAnalysisMethod = ArcGIS.Desktop.Intelligence.Enums.LinkChartAnalysisMethod;

namespace ArcGIS.Desktop.Intelligence.yFiles.InputModes
{
  internal class AnalysisInputMode : IntelGraphViewerInputModeBase
  {
    #region Private fields
    /// <summary>
    /// Per-key edge and label styles, handed unchanged to every configuration this mode creates;
    /// the constructor stores the caller's dictionary instance itself, so later changes by the
    /// caller are seen here.
    /// </summary>
    private readonly Dictionary<string, (IEdgeStyle DefaultStyle, IEdgeStyle DirectedTargetStyle, IEdgeStyle DirectedBothStyle, ILabelStyle LabelStyle, ILabelModelParameter LabelModelParameter)> _edgeStyles;

    /// <summary>
    /// The one active analysis configuration, or null when no method is selected; its OnItemClicked
    /// is wired to ItemClicked only while it is set.
    /// </summary>
    private AnalysisConfigurationBase _analysisConfiguration;
    /// <summary>
    /// The method the current configuration was built for, compared with incoming settings to
    /// decide when the configuration must be replaced; it is None after a clear.
    /// </summary>
    private LinkChartAnalysisMethod _currentAnalysisMethod;

    /// <summary>
    /// Subscription tokens from HookPubSubEvents; a null token means that event is not subscribed,
    /// which UnhookPubSubEvents relies on.
    /// </summary>
    private SubscriptionToken _linkChartAnalysisClearedEventToken;
    private SubscriptionToken _linkChartAnalysisMarkResultEventToken;
    private SubscriptionToken _linkChartAnalysisSettingsUpdatedEventToken;
    private SubscriptionToken _linkChartAnalysisZoomToResultsEventToken;
    private SubscriptionToken _linkChartAnalysisAddToSelectionResultsEventToken;
    #endregion

    #region Constructors
    public AnalysisInputMode(string linkChartUri, Dictionary<string, (IEdgeStyle DefaultStyle, IEdgeStyle DirectedTargetStyle, IEdgeStyle DirectedBothStyle, ILabelStyle LabelStyle, ILabelModelParameter LabelModelParameter)> edgeStyles) : base(linkChartUri)
    {
      _edgeStyles = edgeStyles;
    }

    /// <summary>
    /// The finalizer drops every subscription and the configuration; UnHookAllEvents is internal so
    /// an owner can do the same earlier and at a known time.
    /// </summary>
    ~AnalysisInputMode()
    {
      UnHookAllEvents();
      _analysisConfiguration = null;
    }
    #endregion

    #region Internal methods
    /// <summary>
    /// Removes the yFiles handlers, including the configuration's click handler, before the pub-sub
    /// tokens.
    /// </summary>
    internal void UnHookAllEvents()
    {
      UnhookYFilesEvents();
      UnhookPubSubEvents();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Each token is unsubscribed only when set and then cleared, so a second call does nothing and
    /// a later HookPubSubEvents starts from empty tokens.
    /// </summary>
    private void UnhookPubSubEvents()
    {
      if (_linkChartAnalysisClearedEventToken != null)
      {
        GenericBaseEvent<LinkChartAnalysisClearedEvent, LinkChartAnalysisEventArgsBase>.Unsubscribe(_linkChartAnalysisClearedEventToken);
      }

      if (_linkChartAnalysisMarkResultEventToken != null)
      {
        GenericBaseEvent<LinkChartAnalysisMarkResultEvent, LinkChartAnalysisResultsEventArgsBase>.Unsubscribe(_linkChartAnalysisMarkResultEventToken);
      }

      if (_linkChartAnalysisSettingsUpdatedEventToken != null)
      {
        GenericBaseEvent<LinkChartAnalysisSettingsUpdatedEvent, LinkChartAnalysisSettingsUpdatedEventArgs>.Unsubscribe(_linkChartAnalysisSettingsUpdatedEventToken);
      }

      if (_linkChartAnalysisZoomToResultsEventToken != null)
      {
        GenericBaseEvent<LinkChartAnalysisZoomToResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Unsubscribe(_linkChartAnalysisZoomToResultsEventToken);
      }

      if (_linkChartAnalysisAddToSelectionResultsEventToken != null)
      {
        GenericBaseEvent<LinkChartAnalysisAddToSelectionResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Unsubscribe(_linkChartAnalysisAddToSelectionResultsEventToken);
      }

      // Set the tokens to null
      _linkChartAnalysisClearedEventToken = null;
      _linkChartAnalysisMarkResultEventToken = null;
      _linkChartAnalysisSettingsUpdatedEventToken = null;
      _linkChartAnalysisZoomToResultsEventToken = null;
      _linkChartAnalysisAddToSelectionResultsEventToken = null;
    }

    /// <summary>
    /// With AnalysisOnly true, only the configuration's click handler is removed and the tooltip
    /// and hover handlers stay, which is what swapping configurations needs.
    /// </summary>
    private void UnhookYFilesEvents(bool AnalysisOnly = false)
    {
      if (!AnalysisOnly)
      {
        QueryItemToolTip -= ModeOnQueryItemToolTip;
        ItemHoverInputMode.HoveredItemChanged -= yFilesService.HandleOnHoveredItemChanged;
      }

      // With no configuration there is no click handler to remove.
      if (_analysisConfiguration == null)
      {
        return;
      }

      ItemClicked -= _analysisConfiguration.OnItemClicked;
    }

    /// <summary>
    /// Stores each token so UnhookPubSubEvents can unsubscribe it later.
    /// </summary>
    private void HookPubSubEvents()
    {
      _linkChartAnalysisClearedEventToken = GenericBaseEvent<LinkChartAnalysisClearedEvent, LinkChartAnalysisEventArgsBase>.Subscribe(OnLinkChartAnalysisClearedEvent, false);
      _linkChartAnalysisMarkResultEventToken = GenericBaseEvent<LinkChartAnalysisMarkResultEvent, LinkChartAnalysisResultsEventArgsBase>.Subscribe(OnLinkChartAnalysisMarkResultEvent, false);
      _linkChartAnalysisSettingsUpdatedEventToken = GenericBaseEvent<LinkChartAnalysisSettingsUpdatedEvent, LinkChartAnalysisSettingsUpdatedEventArgs>.Subscribe(OnLinkChartAnalysisSettingsUpdatedEvent, false);
      _linkChartAnalysisZoomToResultsEventToken = GenericBaseEvent<LinkChartAnalysisZoomToResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Subscribe(OnLinkChartAnalysisZoomToResultsEvent, false);
      _linkChartAnalysisAddToSelectionResultsEventToken = GenericBaseEvent<LinkChartAnalysisAddToSelectionResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Subscribe(OnLinkChartAnalysisAddToSelectionResultsEvent, false);
    }

    /// <summary>
    /// Removing each handler before adding it leaves exactly one copy attached, even though
    /// Initialize and every CreateAnalysisConfiguration call this method.
    /// </summary>
    private void HookYFilesEvents()
    {
      QueryItemToolTip -= ModeOnQueryItemToolTip;
      QueryItemToolTip += ModeOnQueryItemToolTip;

      ItemHoverInputMode.HoveredItemChanged -= yFilesService.HandleOnHoveredItemChanged;
      ItemHoverInputMode.HoveredItemChanged += yFilesService.HandleOnHoveredItemChanged;

      // The click handler belongs to the configuration, so it can only be attached once one
      // exists.
      if (_analysisConfiguration == null)
      {
        return;
      }

      ItemClicked -= _analysisConfiguration.OnItemClicked;
      ItemClicked += _analysisConfiguration.OnItemClicked;
    }

    protected override void Initialize()
    {
      // Init the base.
      base.Initialize();

      // Set defaults.
      SelectableItems = ClickableItems = ClickSelectableItems = ToolTipItems = ContextMenuItems = GraphItemTypes.Node;
      // Nodes are the only items that can be selected, clicked or given tooltips and context
      // menus, while hovering also reports edges.
      AllowClipboardOperations = false;

      // Configure the context menu.
      ContextMenuInputMode.ClearMenu = true;
      ContextMenuInputMode.CaptureMouseClicks = true;

      // Set drag to be middle mouse on this LC viewer.
      MoveViewportInputMode.PressedRecognizer = EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.Pressed, MouseEventRecognizers.LeftPressed.Inverse(), MouseEventRecognizers.RightPressed.Inverse());
      MoveViewportInputMode.DraggedRecognizer = EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.MiddleDragged);
      MoveViewportInputMode.ReleasedRecognizer = EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.Released);
      MoveViewportInputMode.DragCursor = CursorHelper.CachedPanningCursor.Value;

      // Configure mouse hover input mode to create hover effects on demand and check if they are required for a raised event.
      ItemHoverInputMode.Enabled = true;
      ItemHoverInputMode.HoverItems = GraphItemTypes.Node | GraphItemTypes.Edge;
      ItemHoverInputMode.DiscardInvalidItems = false;

      // The handlers are hooked last, after the hover and context menu sub-modes above are
      // configured.
      HookYFilesEvents();
      HookPubSubEvents();
    }

    /// <summary>
    /// Resets the configuration's settings and removes its markings from Graph but keeps the
    /// configuration; with none set, only the redraw happens.
    /// </summary>
    internal void ClearGraphAnalysis()
    {
      _analysisConfiguration?.ResetGraphAnalysisSettings();
      _analysisConfiguration?.ResetGraphAnalysisMarkings(Graph);
      (InputModeContext?.CanvasControl as GraphControl)?.UpdateVisual();
    }

    /// <summary>
    /// The click handler must be removed while _analysisConfiguration still points at the old
    /// object; after it is set to null, UnhookYFilesEvents would return early and leave the old
    /// handler attached.
    /// </summary>
    private void ClearAnalysisConfiguration()
    {
      UnhookYFilesEvents(true);

      _currentAnalysisMethod = LinkChartAnalysisMethod.None;
      ClearGraphAnalysis();
      _analysisConfiguration = null;
    }

    /// <summary>
    /// Throws InvalidOperationException when a configuration already exists, so callers must call
    /// ClearAnalysisConfiguration before building a new one.
    /// </summary>
    private void CreateAnalysisConfiguration(LinkChartAnalysisSettings analysisSettings)
    {
      // if there's already been an analysis config created, don't allow creating another
      if (_analysisConfiguration != null)
      {
        throw new InvalidOperationException();
      }

      // The method is recorded here, which is why the method-change check in the settings handler
      // finds no difference right after a first creation.
      _currentAnalysisMethod = analysisSettings.Method;

      // Each method maps to one configuration class, and every class gets the same URI, edge
      // styles and settings; None throws ArgumentException and an unknown value throws
      // ArgumentOutOfRangeException.
      switch (analysisSettings.Method)
      {
        case LinkChartAnalysisMethod.None:
          throw new ArgumentException();

        case LinkChartAnalysisMethod.AllPaths:
          _analysisConfiguration = new AllPathConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.ShortestPath:
          _analysisConfiguration = new ShortestPathConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.Reachability:
          _analysisConfiguration = new ReachabilityConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.BetweennessCentrality:
          _analysisConfiguration = new BetweennessCentralityConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.ClosenessCentrality:
          _analysisConfiguration = new ClosenessCentralityConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.DegreeCentrality:
          _analysisConfiguration = new DegreeCentralityConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.EigenvectorCentrality:
          _analysisConfiguration = new EigenvectorCentralityConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.PageRankCentrality:
          _analysisConfiguration = new PageRankCentralityConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.Neighborhood:
          _analysisConfiguration = new NeighborhoodConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.NeighborhoodCompare:
          _analysisConfiguration = new CompareNeighborhoodsConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.BiconnectedComponent:
          _analysisConfiguration = new BiconnectedComponentClusteringConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.EdgeBetweenness:
          _analysisConfiguration = new EdgeBetweennessClusteringConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.HierarchicalClustering:
          _analysisConfiguration = new HierarchicalClusteringConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        case LinkChartAnalysisMethod.KMeansClustering:
          _analysisConfiguration = new KMeansClusteringConfiguration(LinkChartUri, _edgeStyles, analysisSettings);
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }

      // Attaches the new configuration's click handler, one copy only.
      HookYFilesEvents();
    }

    /// <summary>
    /// Only the markings are cleared; the configuration and its method stay, so a later settings
    /// event reuses them.
    /// </summary>
    private void OnLinkChartAnalysisClearedEvent(LinkChartAnalysisEventArgsBase args)
    {
      // Bail if config == null or its not for this LC
      if (_analysisConfiguration == null || !_analysisConfiguration.IsEventForThisLinkChartUri(args))
      {
        return;
      }

      ClearGraphAnalysis();
    }

    /// <summary>
    /// Forwards the results and Graph to the configuration without a URI check here, then redraws
    /// even when no configuration exists.
    /// </summary>
    protected void OnLinkChartAnalysisMarkResultEvent(LinkChartAnalysisResultsEventArgsBase args)
    {
      _analysisConfiguration?.HandleOnLinkChartAnalysisMarkResultsEvent(args, Graph);

      (InputModeContext?.CanvasControl as GraphControl)?.UpdateVisual();
    }

    /// <summary>
    /// Creates a configuration on the first event, replaces it when the method changes, drops it on
    /// None, passes on the settings and then runs the analysis. The URI filter applies only when
    /// both URIs are non-blank; an event with a blank URI, for example, is handled by every viewer,
    /// and the comparison is ordinal and case-sensitive.
    /// </summary>
    protected async void OnLinkChartAnalysisSettingsUpdatedEvent(LinkChartAnalysisSettingsUpdatedEventArgs args)
    {
      // if URI is set in the settings, but does not match this LC, bail out immediately
      if (!string.IsNullOrWhiteSpace(args.LinkChartUri) && !string.IsNullOrWhiteSpace(LinkChartUri) && !string.Equals(args.LinkChartUri, LinkChartUri))
      {
        return;
      }

      // clear things when analysis method is set to none
      if (args.Method == LinkChartAnalysisMethod.None)
      {
        ClearAnalysisConfiguration();
        return;
      }

      // First event with a real method: build the configuration, which also sets
      // _currentAnalysisMethod so the next check is false.
      if (_analysisConfiguration == null)
      {
        CreateAnalysisConfiguration(args.AnalysisSettings);
      }

      // if we're changing the current analysis method
      if (_currentAnalysisMethod != args.Method)
      {
        ClearAnalysisConfiguration();
        CreateAnalysisConfiguration(args.AnalysisSettings);
      }

      // pass along the new settings for an analysis
      _analysisConfiguration?.HandleOnLinkChartAnalysisSettingsUpdatedEvent(args);

      if (_analysisConfiguration == null)
      {
        return;
      }

      // do not run the analysis when configuring selecting source/target nodes
      if (!args.PropertyUpdated.Equals("SelectSourceNodeMode") && !args.PropertyUpdated.Equals("SelectTargetNodeMode"))
      {
        // do the analysis with the new settings
        await _analysisConfiguration.Apply(Graph);
      }
    }
    #endregion

    #region Selection related events
    /// <summary>
    /// Selects the result nodes after checking for a configuration, this chart's URI, the same
    /// method and non-null results; results of an unrecognized type yield an empty list.
    /// </summary>
    private void OnLinkChartAnalysisAddToSelectionResultsEvent(LinkChartAnalysisResultsEventArgsBase args)
    {
      // if no analysis is configured, bail out
      if (_analysisConfiguration == null)
      {
        return;
      }

      // bail out if the event doesn't apply to this LC
      if (!_analysisConfiguration.IsEventForThisLinkChartUri(args))
      {
        return;
      }

      // bail out if the event doesn't apply to this method
      if (!_analysisConfiguration.Method.Equals(args.Method))
      {
        return;
      }

      // if the results are null, bail out
      if (args.Results == null)
      {
        return;
      }

      var nodesToSelect = GetNodesFromLinkChartAnalysisResultsEventArgsBase(args).ToList();

      PerformSelection(nodesToSelect, false);
    }

    /// <summary>
    /// One shared empty list returned for result types that are not recognized; it is static and
    /// shared by all instances, so callers must not add to it.
    /// </summary>
    private static List<INode> _emptyList = new List<INode>();
    /// <summary>
    /// Runs the same checks as the selection handler, also needs the canvas to be a GraphControl,
    /// and only animates the zoom when the rectangle around the result nodes is not empty.
    /// </summary>
    private async void OnLinkChartAnalysisZoomToResultsEvent(LinkChartAnalysisResultsEventArgsBase args)
    {
      // if no analysis is configured, bail out
      if (_analysisConfiguration == null)
      {
        return;
      }

      // bail out if the event doesn't apply to this LC
      if (!_analysisConfiguration.IsEventForThisLinkChartUri(args))
      {
        return;
      }

      // bail out if the event doesn't apply to this method
      if (!_analysisConfiguration.Method.Equals(args.Method))
      {
        return;
      }

      // if the results are null, bail out
      if (args.Results == null)
      {
        return;
      }

      // if the mode context is null let's bail out early
      if (!(InputModeContext?.CanvasControl is GraphControl graphControl))
      {
        return;
      }

      var zoomToRectangle = yFilesService.GetZoomToRectangle(GetNodesFromLinkChartAnalysisResultsEventArgsBase(args));

      if (zoomToRectangle.IsEmpty)
      {
        return;
      }

      await graphControl.ZoomToAnimated(zoomToRectangle);
    }

    /// <summary>
    /// Case order matters: a single INode or LinkChartPathResultItem is matched before the
    /// enumerable cases. A node enumerable is returned as given, not copied, while paths are
    /// flattened with duplicates kept, so paths A-B-C and A-D-C yield A, B, C, A, D, C.
    /// </summary>
    private static IEnumerable<INode> GetNodesFromLinkChartAnalysisResultsEventArgsBase(LinkChartAnalysisResultsEventArgsBase args)
    {
      switch (args.Results)
      {
        // if the object is a single node
        case INode singleNode:
          return new List<INode> { singleNode };

        // if the object is an enumerable of nodes
        case IEnumerable<INode> multiNodes:
          return multiNodes;

        // if the object is a single PathResultItem
        case LinkChartPathResultItem singlePath:
          return singlePath.Nodes;

        // if the object is an enumerable of PathResultItem
        case IEnumerable<LinkChartPathResultItem> multiPaths:
          return multiPaths.SelectMany(x => x.Nodes).ToList();

        // don't deal with any other type of resulting object
        default:
          return _emptyList;
      }
    }
    #endregion

    #region Context menu related events
    /// <summary>
    /// Any item that is not a node gets no menu, and the event is marked handled so no other menu
    /// is shown; a node gets a single Select Connected entry.
    /// </summary>
    protected override void OnPopulateItemContextMenu(PopulateItemContextMenuEventArgs<IModelItem> args)
    {
      var item = args.Item;

      if (!(item is INode node))
      {
        args.ShowMenu = false;
        args.Handled = true;
        return;
      }

      var menu = args.Menu;

      // Select Connected
      var selectConnectedMenuItem = new MenuItem
      {
        Header = LinkChartRes.SelectConnected,
        Icon = new Image { Source = Application.Current.Resources["SelectConnected16"] as ImageSource }
      };
      // The handler captures the clicked node and widens the selection from it when the entry is
      // chosen.
      selectConnectedMenuItem.Click += (o, e) =>
      {
        ExpandSelection(new[] { node });
      };
      menu.Items.Add(selectConnectedMenuItem);

      args.ShowMenu = true;
      args.Handled = true;
    }
    #endregion
  }
}
