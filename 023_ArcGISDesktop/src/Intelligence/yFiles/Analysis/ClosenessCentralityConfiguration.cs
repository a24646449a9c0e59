/*
 * Runs yFiles closeness centrality on the queued worker thread, over only the nodes that have at
 * least one edge. The base class converts the normalized scores into result items and multiplies
 * closeness scores by ten. The elapsed time is logged, and a completion event carrying the items
 * is published for this chart and method.
 */
using System.Collections.Generic;
using System.Diagnostics;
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
using Math = System.Math;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
	internal sealed class ClosenessCentralityConfiguration : CentralityConfigurationBase
	{
		internal override LinkChartAnalysisMethod Method => LinkChartAnalysisMethod.ClosenessCentrality;

		public ClosenessCentralityConfiguration(string linkChartUri, Dictionary<string, (IEdgeStyle EdgeHighlightedInAnalysisStyle, IEdgeStyle EdgePathStyle, IEdgeStyle EdgeSourceTargetStyle, ILabelStyle NormalLabelStyle, ILabelModelParameter NormalLabelModelParameter)> edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings) { }

		protected override async Task RunAnalysis(IGraph graph)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await QueuedTask.Run(() =>
			{
				// The graph is treated as directed for any direction setting other than
				// AllDirections.
				var closenessCentrality = new ClosenessCentrality
				{
					Directed = AnalysisDirection != LinkChartAnalysisDirection.AllDirections,
					// Only process nodes that are linked to others nodes
					SubgraphNodes = { Delegate = node => graph.Degree(node) > 0 }
				};
				var closenessCentralityResult = closenessCentrality.Run(graph);
				// Isolated nodes are never scored, so they never appear in the results; other
				// nodes still drop out when their scaled, rounded score is zero.
				return BuildCentralityResults(graph, closenessCentralityResult.NormalizedNodeCentrality);
			});

			// Logged under its own event name, separately from the result-building time that the
			// base class logs.
			ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Info, "Performance", "LinkChart.Analysis",
				"RunClosenessCentralityAnalysis", Convert.ToUInt32(stopwatch.ElapsedMilliseconds));

			LinkChartAnalysisCompletedEvent.Publish(new LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, result));
		}
	}
}
