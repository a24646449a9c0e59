/*
 * Computes the shortest paths between the selected source nodes and target nodes of a link chart
 * graph. On the QueuedTask worker it runs yFiles AllPairsShortestPaths with edge costs from
 * GetEdgeWeight and numbers each path found, starting at 1, as a result item. It then logs the
 * elapsed time, marks the end nodes and publishes the path items. In this code the paths
 * themselves are marked only by the base class's results-event handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using EventType = ArcGIS.Desktop.Framework.Utilities.EventLog.EventType;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
  /// <summary>
  /// Keeps the base defaults: it needs both a source and a target, and several targets are allowed.
  /// </summary>
  internal sealed class ShortestPathConfiguration : PathConfigurationBase
  {
    internal override Enums.LinkChartAnalysisMethod Method => Enums.LinkChartAnalysisMethod.ShortestPath;

    public ShortestPathConfiguration(string linkChartUri, Dictionary<string, (yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.ILabelStyle, yWorks.Graph.LabelModels.ILabelModelParameter)> edgeStyles, Intelligence.Models.LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
    {
    }

    protected override Task RunAnalysis(yWorks.Graph.IGraph graph)
    {
      ResetGraphAnalysisMarkings(graph);
      return CalculateShortestPath(SourceNodes.ToList(), TargetNodes.ToList(), graph);
    }

    #region Private methods

    private async Task CalculateShortestPath(IList<yWorks.Graph.INode> sourceNodes, IList<yWorks.Graph.INode> targetNodes, yWorks.Graph.IGraph graph)
    {
      var stopwatch = Stopwatch.StartNew();
      var result = await QueuedTask.Run(() =>
      {
        var shortestPathsResults = new yWorks.Analysis.AllPairsShortestPaths()
        {
          Directed = AnalysisDirection != Enums.LinkChartAnalysisDirection.AllDirections,
          Costs = {Delegate = GetEdgeWeight},
          Sources = { Source = sourceNodes },
          Sinks = { Source = targetNodes }
        }.Run(graph);
        // The lambda captures this counter and advances it once per path, so three paths are
        // numbered 1, 2 and 3 in the order Paths yields them; ToList forces the numbering inside
        // the worker.
        int iterator = 1;
        var results = shortestPathsResults.Paths.Select((path) => new Intelligence.Models.LinkChartPathResultItem(path, iterator++))
          .ToList();
        return results;
      });
      Intelligence.Models.ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "Performance", "LinkChart.Analysis", "RunShortestPathAnalysis", Convert.ToUInt32(stopwatch.ElapsedMilliseconds));
      MarkSourceAndTargetNodes(sourceNodes, targetNodes);

      Events.LinkChartAnalysisCompletedEvent.Publish(new Events.LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, result));
    }
    #endregion Private methods
  }
}
