/*
 * Shared base for analyses that start from nodes the user clicks on a link chart. Clicks in source
 * or target selection mode fill SourceNodes and TargetNodes. Apply then either publishes a started
 * event and runs the subclass's RunAnalysis, or, when the graph is empty or a required node is
 * missing, only redraws the current selection markings. HandleOnLinkChartAnalysisMarkResultsEvent
 * re-highlights results picked elsewhere and chooses a marking scheme by analysis method.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
  internal abstract class PathConfigurationBase : AnalysisConfigurationBase
  {
    #region Protected Fields

    /// <summary>
    /// Nodes picked in source-selection mode. ResetGraphAnalysisSettings clears them, and so does
    /// every source click unless Shift-adding is allowed.
    /// </summary>
    protected List<yWorks.Graph.INode> SourceNodes = new List<yWorks.Graph.INode>();

    /// <summary>
    /// Nodes picked in target-selection mode; a subclass may also overwrite the list with analysis
    /// output, as reachability does.
    /// </summary>
    protected List<yWorks.Graph.INode> TargetNodes = new List<yWorks.Graph.INode>();

    #endregion Protected Fields

    #region Protected Constructors

    protected PathConfigurationBase(string linkChartUri, Dictionary<string, (yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.ILabelStyle, yWorks.Graph.LabelModels.ILabelModelParameter)> edgeStyles, Intelligence.Models.LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
    {
    }

    #endregion Protected Constructors

    public override Task Apply(yWorks.Graph.IGraph graph)
    {
      if (CanRunAnalysis(graph))
      {
        ArcGIS.Desktop.Intelligence.yFiles.Events.LinkChartAnalysisStartedEvent.Publish(new ArcGIS.Desktop.Intelligence.yFiles.Events.LinkChartAnalysisEventArgsBase(LinkChartUri, Method));
        return RunAnalysis(graph);
      }
      // When the analysis cannot run, markings are still reset and the partial selection is
      // re-marked, so a first click shows the chosen source before any target exists.
      ResetGraphAnalysisMarkings(graph);
      MarkSourceAndTargetNodes(SourceNodes, TargetNodes);
      return Task.CompletedTask;
    }

    protected override bool CanRunAnalysis(yWorks.Graph.IGraph graph)
    {
      if (graph?.Nodes == null || graph.Nodes.Count == 0)
      {
        return false;
      }

      // Each end is required only when the subclass supports it, so a source-only analysis runs
      // with an empty TargetNodes.
      if ((SupportsSourceNode && (SourceNodes.Count == 0)))
      {
        return false;
      }

      if ((SupportsTargetNode && (TargetNodes.Count == 0)))
      {
        return false;
      }

      return true;
    }

    internal override void ResetGraphAnalysisSettings()
    {
      base.ResetGraphAnalysisSettings();
      SourceNodes.Clear();
      TargetNodes.Clear();
    }

    /// <summary>
    /// These defaults describe an analysis that needs both a source and a target and accepts
    /// several targets; subclasses override them.
    /// </summary>
    internal override bool SupportsSourceNode { get; } = true;

    internal override bool SupportsTargetNode { get; } = true;

    internal override bool SupportMultipleTargetNodes { get; } = true;

    protected void MarkSourceAndTargetNodes(IList<yWorks.Graph.INode> sourceNodes, IList<yWorks.Graph.INode> targetNodes)
    {
      MarkSourceNodes(sourceNodes);
      MarkTargetNodes(targetNodes);
    }

    #region Override methods

    public override async void OnItemClicked(object sender, yWorks.Controls.Input.ItemClickedEventArgs<yWorks.Graph.IModelItem> itemClickedEventArgs)
    {
      base.OnItemClicked(sender, itemClickedEventArgs);

      if (!SupportsSourceNode && !SupportsTargetNode)
      {
        return;
      }

      if (itemClickedEventArgs.MouseButtons != yWorks.Controls.MouseButtons.Left)
      {
        return;
      }

      if (itemClickedEventArgs.Item is not yWorks.Graph.INode node)
      {
        return;
      }

      if (!AnalysisSettings.SelectSourceNodeMode && !AnalysisSettings.SelectTargetNodeMode)
      {
        return;
      }

      // Shift adds to the list only when multiple nodes are supported; otherwise the list is
      // cleared first. For example, clicking A and then Shift-clicking B gives [A, B] with
      // multi-select and [B] without it. Both modes can be on at once, so one click can set both
      // lists.
      if (SupportsSourceNode && AnalysisSettings.SelectSourceNodeMode)
      {
        if ((!SupportMultipleSourceNodes || itemClickedEventArgs.Modifiers != System.Windows.Input.ModifierKeys.Shift))
        {
          SourceNodes.Clear();
        }
        SourceNodes.Add(node);
        itemClickedEventArgs.Handled = true;
      }

      if (SupportsTargetNode && AnalysisSettings.SelectTargetNodeMode)
      {
        if ((!SupportMultipleTargetNodes || itemClickedEventArgs.Modifiers != System.Windows.Input.ModifierKeys.Shift))
        {
          TargetNodes.Clear();
        }
        TargetNodes.Add(node);
        itemClickedEventArgs.Handled = true;
      }

      // The analysis reruns on every accepted click against the graph taken from the click
      // context, and the control is refreshed only after Apply finishes.
      IGraph mapGraph = itemClickedEventArgs.Context.GetGraph();
      await Apply(mapGraph);

      (itemClickedEventArgs.Context.CanvasControl as yWorks.Controls.GraphControl)?.UpdateVisual();
    }

    internal override void HandleOnLinkChartAnalysisMarkResultsEvent(Events.LinkChartAnalysisResultsEventArgsBase args, yWorks.Graph.IGraph graph)
    {
      if (args == null)
      {
        return;
      }
      // Results events for another analysis method or another link chart are ignored.
      if (!Method.Equals(args.Method))
      {
        return;
      }

      if (!IsEventForThisLinkChartUri(args))
      {
        return;
      }

      // Markings are reset first so that only the chosen results stay highlighted.
      ResetGraphAnalysisMarkings(graph);

      switch (Method)
      {
        case Enums.LinkChartAnalysisMethod.AllPaths:
        case Enums.LinkChartAnalysisMethod.ShortestPath:
        {
          // A single path item marks only that path; a collection marks every path and then
          // re-marks the end nodes.
          if (args.Results is Intelligence.Models.LinkChartPathResultItem pathResultItem)
          {
            MarkPath(graph, pathResultItem);
          }
          else if (args.Results is IEnumerable<Intelligence.Models.LinkChartPathResultItem> pathResultIems)
          {
            MarkPaths(graph, pathResultIems);
            ClearNodeMarkings(SourceNodes);
            ClearNodeMarkings(TargetNodes);
            //Since we are calculating multiple paths, they could go anywhere in the graph, so we do not control if the Source and Target nodes are covered in the path, so we need to highlight them again
            MarkSourceAndTargetNodes(SourceNodes, TargetNodes);
          }
          return;
        }
        case Enums.LinkChartAnalysisMethod.Reachability:
        case Enums.LinkChartAnalysisMethod.Neighborhood:
        {
          // Reachability and neighborhood results are nodes reached from the source, so they get
          // target styling and the source is re-marked on top.
          if (args.Results is yWorks.Graph.INode node)
          {
            MarkTargetNode(node);
            ClearNodeMarkings(SourceNodes);
            MarkSourceNodes(SourceNodes);
          }
          else if (args.Results is IEnumerable<yWorks.Graph.INode> nodes)
          {
            MarkTargetNodes(nodes);
            ClearNodeMarkings(SourceNodes);
            MarkSourceNodes(SourceNodes);
          }
          return;
        }
        case Enums.LinkChartAnalysisMethod.NeighborhoodCompare:
        {
          // For neighborhood comparison the result nodes get path styling, which keeps source and
          // target styling for the two selected ends.
          if (args.Results is yWorks.Graph.INode node)
          {
            MarkPathNode(node);
            ClearNodeMarkings(SourceNodes);
            ClearNodeMarkings(TargetNodes);
            MarkSourceNodes(SourceNodes);
            MarkTargetNodes(TargetNodes);
          }
          else if (args.Results is IEnumerable<yWorks.Graph.INode> nodes)
          {
            MarkPathNodes(nodes);
            ClearNodeMarkings(SourceNodes);
            ClearNodeMarkings(TargetNodes);
            MarkSourceNodes(SourceNodes);
            MarkTargetNodes(TargetNodes);
          }
          return;
        }
        default:
          // Any other method reaching this base throws, so a new path-based method needs its own
          // case here.
          throw new ArgumentOutOfRangeException();
      }
    }
    #endregion Override methods

  }
}
