/*
 * Holds the options for one link chart analysis and resets them to each method's defaults. Every
 * method-specific reset first calls _baseDefaults and then sets its own Category, Method and
 * Direction, so any value it does not name goes back to the base value. SetDefaults(method)
 * dispatches to these resets, while SetDefaults(category) applies the base values and keeps only
 * the category. Category and Method have private setters, so they change only through these calls.
 */
using ArcGIS.Desktop.Intelligence.Enums;
using System;

namespace ArcGIS.Desktop.Intelligence.Models
{
  internal sealed class LinkChartAnalysisSettings
  {
    internal LinkChartAnalysisCategory Category { get; private set; }
    internal LinkChartAnalysisMethod Method { get; private set; }
    internal LinkChartAnalysisDirection Direction { get; set; }
    internal bool SelectSourceNodeMode { get; set; }
    internal bool SelectTargetNodeMode { get; set; }
    internal int Distance { get; set; }
    /// <summary>
    /// Method ends up None here, because only the category is assigned after the base reset.
    /// </summary>
    internal void SetDefaults(LinkChartAnalysisCategory category)
    {
      // Must run before Category is assigned, because _baseDefaults sets Category back to None.
      _baseDefaults();
      Category = category;
    }
    internal void SetDefaults(LinkChartAnalysisMethod method)
    {
      // Each case returns at once; a value outside the listed ones throws
      // ArgumentOutOfRangeException and leaves every setting unchanged.
      switch (method)
      {
        // None applies only the base values, so Category also returns to None.
        case LinkChartAnalysisMethod.None:
          _baseDefaults();
          return;

        // AllPaths is the only method whose default Direction is Outgoing; every other method
        // keeps AllDirections.
        case LinkChartAnalysisMethod.AllPaths:
          _allPathDefaults();
          return;

        case LinkChartAnalysisMethod.ShortestPath:
          _shortestPathDefaults();
          return;

        case LinkChartAnalysisMethod.Reachability:
          _reachabilityDefaults();
          return;

        case LinkChartAnalysisMethod.BetweennessCentrality:
          _betweennessCentralityDefaults();
          return;

        case LinkChartAnalysisMethod.ClosenessCentrality:
          _closenessCentralityDefaults();
          return;

        case LinkChartAnalysisMethod.DegreeCentrality:
          _degreeCentralityDefaults();
          return;

        case LinkChartAnalysisMethod.EigenvectorCentrality:
          _eigenvectorCentralityDefaults();
          return;

        case LinkChartAnalysisMethod.PageRankCentrality:
          _pageRankCentralityDefaults();
          return;

        case LinkChartAnalysisMethod.Neighborhood:
          _neighborhoodDefaults();
          return;

        case LinkChartAnalysisMethod.NeighborhoodCompare:
          _neighborhoodCompareDefaults();
          return;

        case LinkChartAnalysisMethod.BiconnectedComponent:
          _biconnectedComponentsDefaults();
          return;

        case LinkChartAnalysisMethod.EdgeBetweenness:
          _edgeBetweennessDefaults();
          return;

        case LinkChartAnalysisMethod.HierarchicalClustering:
          _hierarchicalClusteringDefaults();
          return;

        case LinkChartAnalysisMethod.KMeansClustering:
          _kMeansDefaults();
          return;

        default:
          throw new ArgumentOutOfRangeException(nameof(method), method, null);
      }
    }
    /// <summary>
    /// Base values shared by all methods: no category or method, all directions, source and target
    /// node picking off, distance 1. Every method-specific reset starts here, so changing a value
    /// here changes it for every method that does not set it again.
    /// </summary>
    private void _baseDefaults()
    {
      Category = LinkChartAnalysisCategory.None;
      Method = LinkChartAnalysisMethod.None;
      Direction = LinkChartAnalysisDirection.AllDirections;
      SelectSourceNodeMode = false;
      SelectTargetNodeMode = false;
      // No method assigns a different distance; the reachability and neighborhood resets only
      // restate 1.
      Distance = 1;
    }
    private void _allPathDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Path;
      Method = LinkChartAnalysisMethod.AllPaths;
      // Overrides the base AllDirections set by _baseDefaults just above.
      Direction = LinkChartAnalysisDirection.Outgoing;
    }
    private void _shortestPathDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Path;
      Method = LinkChartAnalysisMethod.ShortestPath;
      Direction = LinkChartAnalysisDirection.AllDirections;
    }
    private void _reachabilityDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Path;
      Method = LinkChartAnalysisMethod.Reachability;
      Direction = LinkChartAnalysisDirection.AllDirections;
      // Restates the base distance, so a reachability-specific default can be changed here without
      // touching other methods.
      Distance = 1;
    }
    /// <summary>
    /// The five centrality resets differ only in Method; all use the Centrality category and
    /// AllDirections.
    /// </summary>
    private void _betweennessCentralityDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Centrality;
      Method = LinkChartAnalysisMethod.BetweennessCentrality;
      Direction = LinkChartAnalysisDirection.AllDirections;
    }
    private void _closenessCentralityDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Centrality;
      Method = LinkChartAnalysisMethod.ClosenessCentrality;
      Direction = LinkChartAnalysisDirection.AllDirections;
    }
    private void _degreeCentralityDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Centrality;
      Method = LinkChartAnalysisMethod.DegreeCentrality;
      Direction = LinkChartAnalysisDirection.AllDirections;
    }
    private void _eigenvectorCentralityDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Centrality;
      Method = LinkChartAnalysisMethod.EigenvectorCentrality;
      Direction = LinkChartAnalysisDirection.AllDirections;
    }
    private void _pageRankCentralityDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Centrality;
      Method = LinkChartAnalysisMethod.PageRankCentrality;
      Direction = LinkChartAnalysisDirection.AllDirections;
    }
    private void _neighborhoodDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Neighborhood;
      Method = LinkChartAnalysisMethod.Neighborhood;
      Direction = LinkChartAnalysisDirection.AllDirections;
      // Both neighborhood methods set Distance explicitly, though the value matches the base.
      Distance = 1;
    }
    private void _neighborhoodCompareDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Neighborhood;
      Method = LinkChartAnalysisMethod.NeighborhoodCompare;
      Direction = LinkChartAnalysisDirection.AllDirections;
      Distance = 1;
    }
    /// <summary>
    /// The four clustering resets share the Clustering category and AllDirections, and differ only
    /// in Method.
    /// </summary>
    private void _biconnectedComponentsDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Clustering;
      Method = LinkChartAnalysisMethod.BiconnectedComponent;
      Direction = LinkChartAnalysisDirection.AllDirections;
    }
    private void _edgeBetweennessDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Clustering;
      Method = LinkChartAnalysisMethod.EdgeBetweenness;
      Direction = LinkChartAnalysisDirection.AllDirections;
    }
    private void _hierarchicalClusteringDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Clustering;
      Method = LinkChartAnalysisMethod.HierarchicalClustering;
      Direction = LinkChartAnalysisDirection.AllDirections;
    }
    private void _kMeansDefaults()
    {
      _baseDefaults();
      Category = LinkChartAnalysisCategory.Clustering;
      Method = LinkChartAnalysisMethod.KMeansClustering;
      Direction = LinkChartAnalysisDirection.AllDirections;
    }
  }
}
