/*
 * Runs yFiles betweenness centrality on the link chart graph on the queued worker thread. The base
 * class then converts the normalized per-node scores into result items. The elapsed time is
 * logged, and a completion event carrying the items is published for this chart and method.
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
	internal sealed class BetweennessCentralityConfiguration : CentralityConfigurationBase
	{
		internal override LinkChartAnalysisMethod Method => LinkChartAnalysisMethod.BetweennessCentrality;

		public BetweennessCentralityConfiguration(string linkChartUri, Dictionary<string, (IEdgeStyle EdgeHighlightedInAnalysisStyle, IEdgeStyle EdgePathStyle, IEdgeStyle EdgeSourceTargetStyle, ILabelStyle NormalLabelStyle, ILabelModelParameter NormalLabelModelParameter)> edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings) { }

		protected override async Task RunAnalysis(IGraph graph)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await QueuedTask.Run(() =>
			{
				// The graph is treated as directed for any direction setting other than
				// AllDirections.
				var betweennessCentrality = new BetweennessCentrality
				{
					Directed = AnalysisDirection != LinkChartAnalysisDirection.AllDirections
				};
				var betweennessCentralityResult = betweennessCentrality.Run(graph);
				// The normalized scores are passed on, and BuildCentralityResults rounds them and
				// drops nodes whose rounded score is zero.
				return BuildCentralityResults(graph, betweennessCentralityResult.NormalizedNodeCentrality);
			});

			// The time is in whole milliseconds and covers the queued work, including any wait for
			// the worker thread, because the stopwatch starts before QueuedTask.Run.
			ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Info, "Performance", "LinkChart.Analysis",
				"RunBetweennessCentralityAnalysis", Convert.ToUInt32(stopwatch.ElapsedMilliseconds));

			LinkChartAnalysisCompletedEvent.Publish(new LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, result));
		}
	}
}
