/*
 * Finds the nodes that lie within Distance steps of both a source node and a target node, for
 * every source/target pair, and reports them on the link chart. RunAnalysis resets earlier
 * markings and passes list copies of SourceNodes and TargetNodes to CalculateCommonNeighbors. That
 * method runs the yFiles Neighborhood searches inside QueuedTask.Run. After the await it marks the
 * shared nodes and the endpoints, redraws the displays, logs the elapsed time and publishes a
 * completion event carrying one result item per pair and shared node.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using yWorks.Analysis;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using IEdgeStyle = yWorks.Graph.Styles.IEdgeStyle;
using INode = yWorks.Graph.INode;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
    internal sealed class CompareNeighborhoodsConfiguration
        : PathConfigurationBase
    {
        internal override Enums.LinkChartAnalysisMethod Method =>
            Enums.LinkChartAnalysisMethod.NeighborhoodCompare;
        internal override bool SupportsSourceNode => true;
        internal override bool SupportsTargetNode => true;
        internal override bool SupportMultipleSourceNodes => true;
        internal override bool SupportMultipleTargetNodes => true;
        internal override bool SupportsDistance => true;

        public CompareNeighborhoodsConfiguration(string linkChartUri,
            Dictionary<string, (IEdgeStyle pathEdgeStyle, IEdgeStyle highlightPathEdgeStyle, IEdgeStyle defaultEdgeStyle, ILabelStyle selectedPathLabelStyle, ILabelModelParameter selectedPathLabelModelParameter)>
                edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings) { }

        protected override Task RunAnalysis(IGraph graph)
        {
            // The reset comes before the new run so that markings from an earlier analysis are not
            // mixed with this one.
            ResetGraphAnalysisMarkings(graph);
            // ToList copies both selections, so the loops index fixed lists whatever happens to
            // SourceNodes or TargetNodes later.
            return CalculateCommonNeighbors(SourceNodes.ToList(), TargetNodes.ToList(), graph);
        }

        async Task CalculateCommonNeighbors(IList<INode> sourceNodes, IList<INode> targetNodes, IGraph graph)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Incoming maps to Backward and Outgoing to Forward. Any other direction, such as
            // AllDirections, searches Undirected.
            TraversalDirection yworksAnalysisDirection = AnalysisDirection == Enums.LinkChartAnalysisDirection.Incoming
                ? TraversalDirection.Backward
                : AnalysisDirection == Enums.LinkChartAnalysisDirection.Outgoing
                    ? TraversalDirection.Forward
                    : TraversalDirection.Undirected;
            (List<INode> pathNodes, List<LinkChartAnalysisCompareNeighborhoodResultItem> neighborhoodResults) =
                await QueuedTask.Run(() =>
                {
                    List<INode> lstResponseNodes = new List<INode>();
                    List<LinkChartAnalysisCompareNeighborhoodResultItem>
                        lstNeighborhoodResults = new List<LinkChartAnalysisCompareNeighborhoodResultItem>();
                    // Each source's neighborhood is computed once, but each target's neighborhood
                    // is rerun for every source. With n sources and m targets this costs n + n·m
                    // searches.
                    for (int i = 0; i < sourceNodes.Count; i++)
                    {
                        INode sourceNode = sourceNodes[i];
                        Neighborhood.Result firstNodeResponse;
                        Neighborhood firstAlgorithm = new Neighborhood();
                        // Both searches use the same hop limit, so a shared neighbor is at most
                        // Distance steps from each endpoint of the pair.
                        firstAlgorithm.MaximumDistance = Distance;
                        firstAlgorithm.StartNodes.Source = new[] { sourceNode };
                        firstAlgorithm.TraversalDirection = yworksAnalysisDirection;
                        firstNodeResponse = firstAlgorithm.Run(graph);
                        for (int j = 0; j < targetNodes.Count; j++)
                        {
                            INode targetNode = targetNodes[j];
                            Neighborhood secondAlgorithm = new Neighborhood();
                            secondAlgorithm.MaximumDistance = Distance;
                            secondAlgorithm.StartNodes.Source = new[] { targetNode };
                            secondAlgorithm.TraversalDirection = yworksAnalysisDirection;
                            Neighborhood.Result secondNodeResponse = secondAlgorithm.Run(graph);
                            string sourceString = sourceNode.INodeToString();
                            string targetString = targetNode.INodeToString();
                            // Intersect yields each shared node once per pair. For example, source
                            // neighbors {A, B, C} and target neighbors {B, C, D} give B and C.
                            List<INode> intersectNode =
                                secondNodeResponse.Neighbors.Intersect(firstNodeResponse.Neighbors).ToList();
                            lstResponseNodes.AddRange(intersectNode);
                            // One result item is added per pair and shared node, so a node shared
                            // by two pairs produces two items. Only the node list is deduplicated,
                            // by Distinct at the end.
                            lstNeighborhoodResults.AddRange(intersectNode.Select(node =>
                                new LinkChartAnalysisCompareNeighborhoodResultItem(node, sourceString, targetString,
                                    Distance)));
                        }
                    }

                    return (lstResponseNodes.Distinct().ToList(), lstNeighborhoodResults);
                });
            // Path marking runs before the endpoint clears and marks, so for a node that is both
            // shared and an endpoint, the endpoint calls run last.
            MarkPathNodes(pathNodes);
            ClearNodeMarkings(sourceNodes);
            ClearNodeMarkings(targetNodes);
            MarkSourceNodes(sourceNodes);
            MarkTargetNodes(targetNodes);
            graph.InvalidateDisplays();
            // The logged time covers the queued searches as well as the marking and redraw above.
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Performance,
                "Performance", "LinkChart.Load", "RunCompareNeighborhoodAnalysis",
                Convert.ToUInt32(sw.ElapsedMilliseconds),
                false);
            GenericBaseEvent<LinkChartAnalysisCompletedEvent, LinkChartAnalysisCompletedEventArgs>.Publish(
                new LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, neighborhoodResults));
        }
    }
}
