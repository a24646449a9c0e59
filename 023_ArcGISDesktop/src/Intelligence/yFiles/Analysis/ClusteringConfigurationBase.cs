/*
 * Shared base for clustering analyses that rejects empty graphs and offers a cluster-count
 * heuristic. When a mark-results event for its method and chart arrives, it clears earlier
 * markings and then flags the cluster nodes as in-path.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using yWorks.Graph;
using yWorks.Graph.Styles;
using Convert = System.Convert;
using yWorks.Graph.LabelModels;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
	internal abstract class ClusteringConfigurationBase : AnalysisConfigurationBase
	{
		protected ClusteringConfigurationBase (string linkChartUri, Dictionary<string, (IEdgeStyle EdgeHighlightedInAnalysisStyle, IEdgeStyle EdgePathStyle, IEdgeStyle EdgeSourceTargetStyle, ILabelStyle NormalLabelStyle, ILabelModelParameter NormalLabelModelParameter)> edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings) { }

		protected override bool CanRunAnalysis(IGraph graph)
		{
			return graph?.Nodes != null && graph.Nodes.Count > 0;
		}

		/// <summary>
		/// Takes one tenth of the node count, rounds it to the nearest integer with
		/// Convert.ToInt32, and raises it to minValue when that is larger; 47 nodes give 5, or 6
		/// when minValue is 6.
		/// </summary>
		protected static int NumClusters(IGraph graph, int minValue = 0)
		{
			var numNodesValue = Convert.ToInt32(graph.Nodes.Count * 0.1);
			return minValue > numNodesValue ? minValue : numNodesValue;
		}

		internal override void HandleOnLinkChartAnalysisMarkResultsEvent(LinkChartAnalysisResultsEventArgsBase args, IGraph graph)
		{
			if (args == null)
			{
				return;
			}

			if (!Method.Equals(args.Method))
			{
				return;
			}

			if (!IsEventForThisLinkChartUri(args))
			{
				return;
			}

			ResetGraphAnalysisMarkings(graph);
			// Only the biconnected and k-means methods are handled; a subclass reporting any other
			// method throws ArgumentOutOfRangeException here once its event has passed the
			// filters.
			switch (Method)
			{
				case LinkChartAnalysisMethod.BiconnectedComponent:
				case LinkChartAnalysisMethod.KMeansClustering:
					// Null or non-node results match neither case, so the graph is left cleared.
					switch (args.Results)
					{
						case INode singleNode:
							MarkPathNode(singleNode);
							break;
						case IEnumerable<INode> nodes:
							MarkPathNodes(nodes);
							break;
					}
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
