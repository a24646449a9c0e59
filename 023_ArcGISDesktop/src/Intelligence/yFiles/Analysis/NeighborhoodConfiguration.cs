/*
 * Runs a bounded neighborhood search from the one chosen source node of a link chart graph and
 * reports every node the search finds within the configured distance. RunAnalysis clears earlier
 * markings and passes a copy of SourceNodes to CalculateNeighborhood. CalculateNeighborhood runs
 * the yFiles Neighborhood algorithm on the QueuedTask worker and builds one result item per found
 * node. Back on the caller it marks the found nodes as targets and re-marks the source, redraws,
 * logs the elapsed time and publishes the completion event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using EventType = ArcGIS.Desktop.Framework.Utilities.EventLog.EventType;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
  internal sealed class NeighborhoodConfiguration : PathConfigurationBase
  {
    internal override Enums.LinkChartAnalysisMethod Method => Enums.LinkChartAnalysisMethod.Neighborhood;

    internal override bool SupportsSourceNode => true;

    internal override bool SupportsTargetNode => false;

    /// <summary>
    /// Multiple sources are not supported, so a click in source-selection mode always replaces the
    /// previous source, and sourceNodes[0] below is the only source.
    /// </summary>
    internal override bool SupportMultipleSourceNodes => false;

    internal override bool SupportMultipleTargetNodes => false;

    internal override bool SupportsDistance => true;

    #region Private Fields

    List<yWorks.Graph.INode> NeighborhoodNodes = new();

    #endregion Private Fields

    public NeighborhoodConfiguration(string linkChartUri, Dictionary<string, (yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.IEdgeStyle, yWorks.Graph.Styles.ILabelStyle, yWorks.Graph.LabelModels.ILabelModelParameter)> edgeStyles, Intelligence.Models.LinkChartAnalysisSettings analysisSettings) : base(linkChartUri, edgeStyles, analysisSettings)
    {
    }

    protected override Task RunAnalysis(yWorks.Graph.IGraph graph)
    {
      ResetGraphAnalysisMarkings(graph);
      // ToList hands the analysis its own list, so a click that clears SourceNodes during the
      // await does not change the nodes being searched from.
      return CalculateNeighborhood(SourceNodes.ToList(), graph);
    }

    #region Private methods

    private async Task CalculateNeighborhood(IList<yWorks.Graph.INode> sourceNodes, yWorks.Graph.IGraph graph)
    {
      var stopwatch = Stopwatch.StartNew();

      // Maps the chart's direction onto the yFiles traversal: Incoming follows predecessors,
      // Outgoing follows successors, and any other value walks both ways.
      var yworksAnalysisDirection = AnalysisDirection == Enums.LinkChartAnalysisDirection.Incoming ? yWorks.Analysis.TraversalDirection.Predecessor : AnalysisDirection == Enums.LinkChartAnalysisDirection.Outgoing ? yWorks.Analysis.TraversalDirection.Successor : yWorks.Analysis.TraversalDirection.Both;

      var result = await QueuedTask.Run(() =>
      {
        var neighborhoodNodes = new yWorks.Analysis.Neighborhood()
        {
          MaximumDistance = Distance,
          StartNodes = { Source = sourceNodes },
          TraversalDirection = yworksAnalysisDirection
        }.Run(graph).Neighbors.ToList();
        // The list is not empty here because CanRunAnalysis rejects an empty SourceNodes before
        // RunAnalysis is reached; this one name is stamped on every result item.
        var sourceName = sourceNodes[0].INodeToString();
        var resultItems = neighborhoodNodes
          .Select(node => new Intelligence.Models.LinkChartAnalysisNeighborhoodResultItem(node, sourceName, Distance)).ToList();
        return (neighborhoodNodes, resultItems);
      });

      MarkTargetNodes(result.neighborhoodNodes);
      // The source's markings are cleared and reapplied after target marking, so the source ends
      // with source styling whatever MarkTargetNodes did to it.
      ClearNodeMarkings(sourceNodes);
      MarkSourceNodes(sourceNodes);
      graph.InvalidateDisplays();
      Intelligence.Models.ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, "Performance", "LinkChart.Analysis", "RunNeighborhoodConfigurationAnalysis", Convert.ToUInt32(stopwatch.ElapsedMilliseconds));

      Events.LinkChartAnalysisCompletedEvent.Publish(new Events.LinkChartAnalysisCompletedEventArgs(LinkChartUri, Method, result.resultItems));
    }

    #endregion Private methods

  }
}
