/*
 * Runs the all-paths analysis between the current source and target nodes of a link chart graph.
 * RunAnalysis clears earlier markings, then hands fixed copies of the node sets to
 * CalculateAllPath. That method runs the yFiles Paths algorithm on the ArcGIS Pro worker thread,
 * numbers the resulting paths, and marks the endpoints once the work is done. It then logs the
 * elapsed time and publishes the result list through LinkChartAnalysisCompletedEvent.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Convert = System.Convert;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis;

internal sealed class AllPathConfiguration : PathConfigurationBase
{
    internal override LinkChartAnalysisMethod Method => LinkChartAnalysisMethod.AllPaths;

    public AllPathConfiguration(string linkChartUri, Dictionary<string,
        (yWorks.Graph.Styles.IEdgeStyle edgeStyle, yWorks.Graph.Styles.IEdgeStyle hoverEdgeStyle,
        yWorks.Graph.Styles.IEdgeStyle selectedEdgeStyle, yWorks.Graph.Styles.ILabelStyle edgeLabelStyle,
        yWorks.Graph.LabelModels.ILabelModelParameter edgeLabelModelParameter)> edgeStyles,
        LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
    {
    }

    protected override Task RunAnalysis(yWorks.Graph.IGraph graph)
    {
        ResetGraphAnalysisMarkings(graph);
        // ToList takes snapshots of SourceNodes and TargetNodes, so the background computation
        // uses the node sets as they were when the analysis started.
        return CalculateAllPath(SourceNodes.ToList(), TargetNodes.ToList(), graph);
    }

    private async Task CalculateAllPath(IList<yWorks.Graph.INode> sourceNodes, IList<yWorks.Graph.INode> targetNodes,
        yWorks.Graph.IGraph graph)
    {
        var stopwatch = Stopwatch.StartNew();
        // The awaited work runs through QueuedTask.Run. The marking, logging and publishing that
        // follow run only after the path list is built.
        var allPathResults = await QueuedTask.Run(() =>
        {
            // Runs the algorithm for the graph
            var result = new yWorks.Analysis.Paths
            {
                Directed = AnalysisDirection != LinkChartAnalysisDirection.AllDirections,
                StartNodes =
                {
                    Source = sourceNodes
                },
                EndNodes =
                {
                    Source = targetNodes
                }
            }.Run(graph);

            // The counter is captured by the Select lambda and is read only once, because ToList
            // runs the query a single time.
            var iterator = 1;
            // Take(100) keeps the first 100 paths in the order the algorithm returns them, and
            // only those are sorted. The counter runs after sorting, so the numbers follow
            // distance: three paths with distances 5, 2 and 9 are numbered 1 (distance 2), 2
            // (distance 5) and 3 (distance 9).
            return result.Paths.Take(100).OrderBy(o => o.Distance).Select(path => new LinkChartPathResultItem(path, iterator++))
                .ToList();
        });

        // Highlight the result in the Link Chart
        MarkSourceAndTargetNodes(sourceNodes, targetNodes);

        // The logged time covers both the computation and the marking. Convert.ToUInt32 throws if
        // the millisecond count is larger than UInt32 can hold.
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Information, "Performance",
            "LinkChart.Analysis", "RunAllPathConfigurationAnalysis",
            Convert.ToUInt32(stopwatch.ElapsedMilliseconds));

        // Pass results to the results pane
        LinkChartAnalysisCompletedEvent.Publish(new LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, allPathResults));
    }
}
