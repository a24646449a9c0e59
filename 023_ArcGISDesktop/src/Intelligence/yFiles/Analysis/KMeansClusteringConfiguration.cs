/*
 * Groups the link chart's nodes with yFiles k-means clustering and publishes the groups that hold
 * more than one node. Inside QueuedTask.Run it asks NumClusters for K and runs at most 100
 * iterations with the Euclidean metric. The clusters of size one are dropped and the rest
 * numbered. It then logs the elapsed time and publishes a completion event with the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using yWorks.Analysis;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
    internal sealed class KMeansClusteringConfiguration : ClusteringConfigurationBase
    {
        internal override Enums.LinkChartAnalysisMethod Method =>
            Enums.LinkChartAnalysisMethod.KMeansClustering;

        public KMeansClusteringConfiguration(string linkChartUri, Dictionary<string, (yWorks.Graph.Styles.IEdgeStyle pathEdgeStyle, yWorks.Graph.Styles.IEdgeStyle highlightPathEdgeStyle, yWorks.Graph.Styles.IEdgeStyle defaultEdgeStyle, yWorks.Graph.Styles.ILabelStyle selectedPathLabelStyle, yWorks.Graph.LabelModels.ILabelModelParameter selectedPathLabelModelParameter)> edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
        {
        }

        protected override async Task RunAnalysis(yWorks.Graph.IGraph graph)
        {
            Stopwatch sw = Stopwatch.StartNew();
            List<LinkChartAnalysisClusteringResultItem>
                lstClusteringResults = await QueuedTask.Run(() =>
                {
                    // The second argument is 1 here, where the hierarchical configuration passes
                    // 0. The returned value becomes K.
                    int numClusters =
                        NumClusters(graph, 1);
                    // MaximumIterations bounds the refinement loop, so the run ends after at most
                    // 100 rounds even if the assignments have not settled.
                    KMeansClustering kmeansClusteringAlgorithm = new KMeansClustering
                    {
                        K = numClusters,
                        MaximumIterations = 100,
                        Metric = KMeansClustering.DistanceMetric.Euclidean
                    };

                    KMeansClustering.Result result = kmeansClusteringAlgorithm.Run(graph);
                    // Singletons are filtered out before the counter runs, so numbers go 1, 2, 3
                    // without gaps over the kept clusters only.
                    int iterator = 1;
                    return result.Clusters.Where(cluster => cluster.Nodes.Count > 1)
                        .Select(cluster => new LinkChartAnalysisClusteringResultItem(cluster, iterator++)).ToList();
                });
            // The logged duration spans the queued clustering and the wait to enter the queue.
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Performance,
                "Performance", "LinkChart.Analysis", "RunKMeansClusteringAnalysis",
                Convert.ToUInt32(sw.ElapsedMilliseconds),
                false);
            GenericBaseEvent<LinkChartAnalysisCompletedEvent, LinkChartAnalysisCompletedEventArgs>.Publish(
                new LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, lstClusteringResults));
        }
    }
}
