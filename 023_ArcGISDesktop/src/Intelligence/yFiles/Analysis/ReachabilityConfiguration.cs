/*
 * Finds every node reachable from the selected source node and how far each one is from it. On the
 * QueuedTask worker it runs yFiles Reachability, then runs SingleSourceShortestPaths from the same
 * source to those nodes to get their distances, and builds result items. Afterwards it stores the
 * reachable nodes as TargetNodes, marks them, re-marks the source, redraws, logs the elapsed time
 * and publishes the completion event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using EventType = ArcGIS.Desktop.Framework.Utilities.EventLog.EventType;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
  internal sealed class ReachabilityConfiguration : PathConfigurationBase
  {
    internal override Enums.LinkChartAnalysisMethod Method => Enums.LinkChartAnalysisMethod.Reachability;

    /// <summary>
    /// Only a source is needed, so CanRunAnalysis lets the analysis start as soon as one node is
    /// picked.
    /// </summary>
    internal override bool SupportsTargetNode { get; } = false;

    internal override bool SupportMultipleTargetNodes { get; } = false;

    internal override bool SupportsSourceNode { get; } = true;

    public ReachabilityConfiguration(string linkChartUri, Dictionary<string, (yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.ILabelStyle, yWorks.Graph.LabelModels.ILabelModelParameter)> edgeStyles, Intelligence.Models.LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
    {
    }

    protected override Task RunAnalysis(yWorks.Graph.IGraph graph)
    {
      ResetGraphAnalysisMarkings(graph);
      return Reachability(SourceNodes.ToList(), graph);
    }

    #region Private methods

    private async Task Reachability(IList<yWorks.Graph.INode> sourceNodes, yWorks.Graph.IGraph graph)
    {
      var stopwatch = Stopwatch.StartNew();
      var result = await QueuedTask.Run(() =>
      {
        var reachableNodes = new yWorks.Analysis.Reachability()
        {
          Directed = AnalysisDirection != Enums.LinkChartAnalysisDirection.AllDirections,
          StartNodes = { Source = sourceNodes }
        }.Run(graph).ReachableNodes.ToList();

        var shortestPaths = new yWorks.Analysis.SingleSourceShortestPaths()
        {
          Source = { Source = sourceNodes },
          Sinks = { Source = reachableNodes },
          Directed = AnalysisDirection != Enums.LinkChartAnalysisDirection.AllDirections
        }.Run(graph);
        var sourceNodeName = sourceNodes[0].INodeToString();
        // Each result item pairs the source name with one reachable node and that node's distance
        // from the shortest-path run.
        var results = reachableNodes.Select(node => new
        {
          node,
          distance = shortestPaths.Distances[node]
        }).Select(a => new
        {
          to = a,
          toName = a.node.INodeToString()
        }).Select(a => new Intelligence.Models.LinkChartAnalysisReachabilityResultItem(sourceNodeName, a.to.node, a.to.distance)).ToList();
        return (reachableNodes, results);
      });

      // Keeping the reachable nodes in TargetNodes means that a later Apply that cannot run
      // re-marks them together with the source. Target clicks never clear them here, because
      // SupportsTargetNode is false.
      TargetNodes = result.reachableNodes;
      MarkTargetNodes(result.reachableNodes);
      ClearNodeMarkings(sourceNodes);
      MarkSourceNodes(sourceNodes);
      graph.InvalidateDisplays();

      Intelligence.Models.ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "Performance", "LinkChart.Analysis", "RunReachabilityAnalysis", Convert.ToUInt32(stopwatch.ElapsedMilliseconds));

      Events.LinkChartAnalysisCompletedEvent.Publish(new Events.LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, result.results));
    }
    #endregion Private methods

  }
}
