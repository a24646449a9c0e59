/*
 * Computes eigenvector centrality for the link chart graph and publishes the scores together with
 * the algorithm's validity flag. The yFiles EigenvectorCentrality run and BuildCentralityResults
 * both execute inside QueuedTask.Run. The elapsed time is then logged and a completion event is
 * published.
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
    internal sealed class EigenvectorCentralityConfiguration : CentralityConfigurationBase
    {
        internal override Enums.LinkChartAnalysisMethod Method =>
            Enums.LinkChartAnalysisMethod.EigenvectorCentrality;

        public EigenvectorCentralityConfiguration(string linkChartUri,
            Dictionary<string, (yWorks.Graph.Styles.IEdgeStyle pathEdgeStyle, yWorks.Graph.Styles.IEdgeStyle highlightPathEdgeStyle, yWorks.Graph.Styles.IEdgeStyle defaultEdgeStyle, yWorks.Graph.Styles.ILabelStyle selectedPathLabelStyle, yWorks.Graph.LabelModels.ILabelModelParameter selectedPathLabelModelParameter)>
                edgeStyles, LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
        {

        }

        protected override async Task RunAnalysis(yWorks.Graph.IGraph graph)
        {
            Stopwatch sw = Stopwatch.StartNew();
            (List<LinkChartAnalysisCentralityResultItem> lstCentralityResults, bool valid) = await QueuedTask.Run(() =>
            {
                // AnalysisDirection is not read here, unlike the degree centrality configuration,
                // so every run uses the algorithm's default handling of edges.
                EigenvectorCentrality eigenCentralityAlgorithm = new EigenvectorCentrality();
                EigenvectorCentrality.Result result = eigenCentralityAlgorithm.Run(graph);
                // IsValid is returned alongside the result items, so subscribers can tell scores
                // the algorithm accepted from ones it flagged as invalid.
                return (BuildCentralityResults(graph, result.NodeCentrality), result.IsValid);
            });

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Performance,
                "Performance", "LinkChart.Analysis", "RunEigenvectorCentralityAnalysis",
                Convert.ToUInt32(sw.ElapsedMilliseconds),
                false);
            // The payload is a tuple of the list and the flag, not the bare list the degree
            // configuration publishes, so handlers must unpack it according to Method.
            GenericBaseEvent<LinkChartAnalysisCompletedEvent, LinkChartAnalysisCompletedEventArgs>.Publish(
                new LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, (lstCentralityResults, valid)));
        }
    }
}
