/*
 * Computes PageRank for every node of the link chart graph on the QueuedTask worker and turns the
 * per-node scores into centrality result items through BuildCentralityResults. It then logs the
 * elapsed time and publishes a completion event whose results are a tuple of those items and the
 * summed rank.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using EventType = ArcGIS.Desktop.Framework.Utilities.EventLog.EventType;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
  internal sealed class PageRankCentralityConfiguration : CentralityConfigurationBase
  {
    internal override Enums.LinkChartAnalysisMethod Method => Enums.LinkChartAnalysisMethod.PageRankCentrality;

    public PageRankCentralityConfiguration(string linkChartUri, Dictionary<string, (yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.ILabelStyle, yWorks.Graph.LabelModels.ILabelModelParameter)> edgeStyles, Intelligence.Models.LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
    {
    }

    protected override async Task RunAnalysis(yWorks.Graph.IGraph graph)
    {
      var stopwatch = Stopwatch.StartNew();
      var result = await QueuedTask.Run(() =>
      {
        var pageRankResults = new yWorks.Analysis.PageRank().Run(graph);
        var results = BuildCentralityResults(graph, pageRankResults.PageRank);
        // RankSum is returned next to the items, so the event's results are a (results,
        // totalDegreeCount) tuple rather than a plain list, and any consumer must expect that
        // shape.
        var totalDegreeCount = pageRankResults.RankSum;
        return (results, totalDegreeCount);
      });
      Intelligence.Models.ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "Performance", "LinkChart.Analysis", "RunPageRankCentralityAnalysis", Convert.ToUInt32(stopwatch.ElapsedMilliseconds));
      Events.LinkChartAnalysisCompletedEvent.Publish(new Events.LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, result));
    }
  }
}
