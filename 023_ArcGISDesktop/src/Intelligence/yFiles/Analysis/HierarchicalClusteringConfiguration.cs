/*
 * Groups the link chart's nodes with yFiles hierarchical clustering and publishes the groups that
 * hold more than one node. Inside QueuedTask.Run it asks NumClusters for the cluster count and
 * runs single-linkage clustering with the Euclidean metric. The clusters are then filtered and
 * numbered. Finally the elapsed time is logged and a completion event carrying the list is
 * published.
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
    internal sealed class HierarchicalClusteringConfiguration : ClusteringConfigurationBase
    {
        internal override Enums.LinkChartAnalysisMethod Method =>
            Enums.LinkChartAnalysisMethod.HierarchicalClustering;

        public HierarchicalClusteringConfiguration(string linkChartUri, Dictionary<string, (yWorks.Graph.Styles.IEdgeStyle pathEdgeStyle, yWorks.Graph.Styles.IEdgeStyle highlightPathEdgeStyle, yWorks.Graph.Styles.IEdgeStyle defaultEdgeStyle, yWorks.Graph.Styles.ILabelStyle selectedPathLabelStyle, yWorks.Graph.LabelModels.ILabelModelParameter selectedPathLabelModelParameter)> edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
        {
        }

        protected override async Task RunAnalysis(yWorks.Graph.IGraph graph)
        {
            Stopwatch sw = Stopwatch.StartNew();
            List<LinkChartAnalysisClusteringResultItem>
                lstClusteringResults = await QueuedTask.Run(() =>
                {
                    // The second argument is 0 here and 1 in the k-means configuration. The
                    // returned value becomes ClusterCount.
                    int numClusters = NumClusters(graph, 0);
                    HierarchicalClustering hierarchicalClusteringAlgorithm = new HierarchicalClustering()
                    {
                        ClusterCount = numClusters,
                        Linkage = HierarchicalClustering.LinkageMethod.SingleLinkage,
                        Metric = HierarchicalClustering.Euclidean
                    };

                    HierarchicalClustering.Result result = hierarchicalClusteringAlgorithm.Run(graph);
                    // Numbering happens after the size filter, so kept clusters get consecutive
                    // numbers from 1. For example, clusters of sizes 3, 1 and 2 become items 1 and
                    // 2, and the singleton is dropped. ToList enumerates once, so the captured
                    // counter advances once per kept cluster.
                    int iterator = 1;
                    return result.Clusters.Where(cluster => cluster.Nodes.Count > 1)
                        .Select(cluster => new LinkChartAnalysisClusteringResultItem(cluster, iterator++)).ToList();
                });
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Performance,
                "Performance", "LinkChart.Analysis", "RunHierarchicalClusteringAnalysis",
                Convert.ToUInt32(sw.ElapsedMilliseconds),
                false);
            // A graph whose clusters are all single nodes still publishes the event, with an empty
            // list.
            GenericBaseEvent<LinkChartAnalysisCompletedEvent, LinkChartAnalysisCompletedEventArgs>.Publish(
                new LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, lstClusteringResults));
        }
    }
}
