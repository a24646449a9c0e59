/*
 * Runs edge-betweenness clustering on a yFiles graph inside a QueuedTask, keeps only clusters with
 * more than one node and numbers them from 1. It then logs the elapsed milliseconds and publishes
 * the results in a completion event keyed by the link chart URI and method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using yWorks.Analysis;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
  internal sealed class EdgeBetweennessClusteringConfiguration : ClusteringConfigurationBase
  {
    /// <inheritdoc />
    internal override LinkChartAnalysisMethod Method => LinkChartAnalysisMethod.EdgeBetweenness;

    /// <inheritdoc />
    public EdgeBetweennessClusteringConfiguration(string linkChartUri, Dictionary<string, (IEdgeStyle LineEdgeStyle, IEdgeStyle ArrowEdgeStyle, IEdgeStyle LabelEdgeStyle, ILabelStyle LabelStyle, ILabelModelParameter LabelParameter)> edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
    {
    }

    /// <inheritdoc />
    protected override async Task RunAnalysis(IGraph graph)
    {
      var sw = Stopwatch.StartNew();

      List<LinkChartAnalysisClusteringResultItem> resultList = await QueuedTask.Run(() =>
      {
        var instance = new EdgeBetweennessClustering
        {
          Directed = AnalysisDirection != LinkChartAnalysisDirection.AllDirections,
          MaximumClusterCount = -1,
          MinimumClusterCount = -1,
          QualityTimeRatio = 0.5,
        };

        var result = instance.Run(graph);

        // Captured by the Select lambda, so numbering advances only for kept clusters: cluster
        // sizes 3, 1, 2 get numbers 1 and 2.
        int iterator = 1;

        // ToList forces the filtering and numbering to happen inside the queued task.
        return result.Clusters.Where(cluster => cluster.Nodes.Count > 1).Select(cluster => new LinkChartAnalysisClusteringResultItem(cluster, iterator++)).ToList();
      });

      // Measured time covers queuing and clustering but not event publishing.
      ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Information, "Performance", "LinkChart.Analysis", "RunEdgeBetweennessClusteringAnalysis", Convert.ToUInt32(sw.ElapsedMilliseconds));

      GenericBaseEvent<LinkChartAnalysisCompletedEvent, LinkChartAnalysisCompletedEventArgs>.Publish(new LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, resultList));
    }
  }
}
