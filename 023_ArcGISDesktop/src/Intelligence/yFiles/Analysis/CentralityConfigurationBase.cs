/*
 * Shared base for centrality analyses that rejects empty graphs and turns a yFiles node-score
 * mapping into result items. Subclasses call BuildCentralityResults from inside their queued work.
 * HandleOnLinkChartAnalysisMarkResultsEvent filters events by method and chart URI, clears earlier
 * markings and then flags one node or a sequence of nodes as in-path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using yWorks.Graph;
using yWorks.Graph.Styles;
using yWorks.Analysis;
using yWorks.Graph.LabelModels;
using Math = System.Math;
using Convert = System.Convert;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
	internal abstract class CentralityConfigurationBase : AnalysisConfigurationBase
	{
		protected CentralityConfigurationBase (string linkChartUri, Dictionary<string, (IEdgeStyle EdgeHighlightedInAnalysisStyle, IEdgeStyle EdgePathStyle, IEdgeStyle EdgeSourceTargetStyle, ILabelStyle NormalLabelStyle, ILabelModelParameter NormalLabelModelParameter)> edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings) { }

		/// <summary>
		/// Null graphs and graphs without nodes are rejected, so Apply publishes nothing for them.
		/// </summary>
		protected override bool CanRunAnalysis(IGraph graph)
		{
			return graph?.Nodes != null && graph.Nodes.Count > 0;
		}

		protected List<LinkChartAnalysisCentralityResultItem> BuildCentralityResults(IGraph graph, ResultItemMapping<INode, double> centralityNodeResult)
		{
			var stopwatch = Stopwatch.StartNew();
			var linkChartCentralityResults = new List<LinkChartAnalysisCentralityResultItem>();
			foreach (var result in centralityNodeResult)
			{
				var internalNode = result.Key;
				var score = result.Value;

				// Closeness scores are scaled by ten before rounding, so 0.123456 becomes 1.23456.
				if (Method == LinkChartAnalysisMethod.ClosenessCentrality)
				{
					score = score * 10;
				}
				// Scores are rounded to five decimals away from zero, and only positive values are
				// kept; a score of 0.000004 rounds to 0, and its node is left out of the results.
				var convertScore = Math.Round(score, 5, MidpointRounding.AwayFromZero);
				if (convertScore > 0)
				{
					var centralityResultItem = new LinkChartAnalysisCentralityResultItem(internalNode, convertScore);
					linkChartCentralityResults.Add(centralityResultItem);
				}
			}

			ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Info, "Performance", "LinkChart.Analysis",
				"RunCentralityConfigurationAnalysis", Convert.ToUInt32(stopwatch.ElapsedMilliseconds));

			return linkChartCentralityResults;
		}

		internal override void HandleOnLinkChartAnalysisMarkResultsEvent(LinkChartAnalysisResultsEventArgsBase args, IGraph graph)
		{
			if (args == null)
			{
				return;
			}

			if(!Method.Equals(args.Method))
			{
				return;
			}

			if (!IsEventForThisLinkChartUri(args))
			{
				return;
			}

			// Earlier markings are cleared before the null check, so an event with null results
			// only removes the existing highlight.
			ResetGraphAnalysisMarkings(graph);
			if (args.Results == null)
			{
				return;
			}

			// Results may be a single node or a node sequence; any other type leaves the graph
			// with no markings.
			switch (args.Results)
			{
				case INode singleNode:
					MarkPathNode(singleNode);
					break;
				case IEnumerable<INode> nodes:
					MarkPathNodes(nodes);
					break;
			}
		}
	}
}
