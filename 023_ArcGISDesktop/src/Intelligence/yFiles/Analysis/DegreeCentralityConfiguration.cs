/*
 * Computes degree centrality for every node of the link chart graph and publishes the scores.
 * RunAnalysis turns AnalysisDirection into the edge directions to count and runs the yFiles
 * DegreeCentrality algorithm inside QueuedTask.Run. BuildCentralityResults turns the per-node
 * scores into result items. The elapsed milliseconds are then logged and a completion event
 * carrying the list is published.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using yWorks.Analysis;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
    internal sealed class DegreeCentralityConfiguration : CentralityConfigurationBase
    {
        internal override Enums.LinkChartAnalysisMethod Method =>
            Enums.LinkChartAnalysisMethod.DegreeCentrality;

        public DegreeCentralityConfiguration(string linkChartUri,
            Dictionary<string, (yWorks.Graph.Styles.IEdgeStyle pathEdgeStyle, yWorks.Graph.Styles.IEdgeStyle highlightPathEdgeStyle, yWorks.Graph.Styles.IEdgeStyle defaultEdgeStyle, yWorks.Graph.Styles.ILabelStyle selectedPathLabelStyle, yWorks.Graph.LabelModels.ILabelModelParameter selectedPathLabelModelParameter)>
                edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
        {

        }

        protected override async Task RunAnalysis(yWorks.Graph.IGraph graph)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Incoming counts only incoming edges, Outgoing only outgoing ones, and AllDirections
            // both. Any other value leaves both flags false. For example, a node with 2 incoming
            // and 3 outgoing edges counts 2, 3 or 5 edges under these three settings.
            bool considerIncomingEdges = AnalysisDirection == Enums.LinkChartAnalysisDirection.Incoming || AnalysisDirection == Enums.LinkChartAnalysisDirection.AllDirections;
            bool considerOutgoingEdges = AnalysisDirection == Enums.LinkChartAnalysisDirection.Outgoing || AnalysisDirection == Enums.LinkChartAnalysisDirection.AllDirections;
            List<LinkChartAnalysisCentralityResultItem> lstCentralityResults = await QueuedTask.Run(() =>
            {
                // Only the two direction flags are set; every other algorithm option keeps its
                // yFiles default.
                DegreeCentrality degreeCentralityAlgorithm = new DegreeCentrality()
                {
                    ConsiderIncomingEdges = considerIncomingEdges,
                    ConsiderOutgoingEdges = considerOutgoingEdges
                };
                DegreeCentrality.Result result = degreeCentralityAlgorithm.Run(graph);
                return BuildCentralityResults(graph, result.NodeCentrality);
            });
            // The measured time includes the wait for the queued task, not just the algorithm run.
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Performance,
                "Performance", "LinkChart.Analysis", "RunDegreeCentralityAnalysis",
                Convert.ToUInt32(sw.ElapsedMilliseconds),
                false);
            GenericBaseEvent<LinkChartAnalysisCompletedEvent, LinkChartAnalysisCompletedEventArgs>.Publish(
                new LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, lstCentralityResults));
        }
    }
}
