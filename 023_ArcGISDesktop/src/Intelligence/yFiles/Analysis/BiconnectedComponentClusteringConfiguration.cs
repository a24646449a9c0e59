/*
 * Runs yFiles biconnected component clustering on the queued worker thread and keeps only clusters
 * with more than one node. The kept clusters are wrapped as numbered result items. The elapsed
 * time is logged, and a completion event carrying the list is published for this chart and method.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using yWorks.Analysis;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using Convert = System.Convert;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
	internal sealed class BiconnectedComponentClusteringConfiguration : ClusteringConfigurationBase
	{
		internal override LinkChartAnalysisMethod Method => LinkChartAnalysisMethod.BiconnectedComponent;

		public BiconnectedComponentClusteringConfiguration(string linkChartUri, Dictionary<string, (IEdgeStyle EdgeHighlightedInAnalysisStyle, IEdgeStyle EdgePathStyle, IEdgeStyle EdgeSourceTargetStyle, ILabelStyle NormalLabelStyle, ILabelModelParameter NormalLabelModelParameter)> edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings) { }

		protected override async Task RunAnalysis(IGraph graph)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await QueuedTask.Run(() =>
			{
				var biconnectedClustering = new BiconnectedComponentClustering();
				var resultCluster = biconnectedClustering.Run(graph);

				// Numbering starts at 1, and the captured counter advances only for clusters that
				// pass the size filter, because Where runs before Select; clusters of sizes 3, 1
				// and 4 yield items numbered 1 and 2.
				var iterator = 1;
				// ToList makes the lazy query run inside the queued task, so the counter is
				// applied once and in cluster order rather than each time the result is
				// enumerated.
				var biconnectedClusters = resultCluster.Clusters.Where(cluster => cluster.Nodes.Count > 1).
					Select(cluster => new LinkChartAnalysisClusteringResultItem(cluster, iterator++)).ToList();
				return biconnectedClusters;
			});


			ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Info, "Performance", "LinkChart.Analysis",
				"RunBiconnectedComponentClusteringAnalysis", Convert.ToUInt32(stopwatch.ElapsedMilliseconds));

			LinkChartAnalysisCompletedEvent.Publish(new LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, result));
		}
	}
}
