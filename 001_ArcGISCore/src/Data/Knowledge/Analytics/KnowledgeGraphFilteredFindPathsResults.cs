using System.Collections.Generic;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;

namespace ArcGIS.Core.Data.Knowledge.Analytics
{
    /// <summary>
    /// Results of a configurable analytic that finds paths across the Knowledge Graph.
    /// </summary>
    public class KnowledgeGraphFilteredFindPathsResults : IKGFFPResultsInternal
    {
        /// <summary>
        /// Orderings and metrics are computed lazily on first access and then cached for the life
        /// of this instance.
        /// </summary>
        private (double, long)[] _pathIndicesByIncreasingMinPathCost;
        private (double, long)[] _pathIndicesByIncreasingMaxPathCost;
        private (long, long)[] _pathIndicesByIncreasingPathLength;
        private PathMetrics?[] _pathMetrics;

        FindPathsStatistics IKGFFPResultsInternal.FindPathsStatistics { get; set; }
        AllPaths IKGFFPResultsInternal.AllPaths { get; set; }

        /// <summary>
        ///     Number of candidate paths between the origins and the destinations.
        /// </summary>
        public long CountPaths => ((IKGFFPResultsInternal)this).AllPaths.CountPaths;

        /// <summary>
        ///     Materialize the ResultPath of the selected path by its result output index.
        /// </summary>
        /// <param name="pathIndex"></param>
        /// <returns></returns>
        public ResultPath? MaterializePath(long pathIndex)
        {
            return ((IKGFFPResultsInternal)this).AllPaths.MaterializePathByIndex(pathIndex);
        }

        /// <summary>
        /// Provides all paths between the origins and the destinations
        /// </summary>
        /// <param name="filterPathIndices"></param>
        /// <returns></returns>
        public PathsEntitiesAndRelationships ExtractPathsEntitiesAndRelationships(SortedSet<ulong> filterPathIndices)
        {
            return new(((IKGFFPResultsInternal)this).AllPaths.ToPathsEntitiesAndRelationships(filterPathIndices), ServiceURL);
        }

        /// <summary>
        ///     Array of path indices grouped by Path output index, with (minimum path cost,output index)-tuples increasing
        ///     according to Path Cost. Rejected paths are left out.
        /// </summary>
        public (double, long)[] PathIndicesOrderedByIncreasingMinPathCost
        {
            get
            {
                // The lock is static, so every instance shares it; concurrent first reads across
                // all result objects are serialized.
                lock (_lock)
                {
                    if (_pathIndicesByIncreasingMinPathCost != null)
                    {
                        return _pathIndicesByIncreasingMinPathCost;
                    }

                    // Rejected paths have null metrics and are skipped, so the array can be
                    // shorter than CountPaths.
                    var pm = PathsMetrics;
                    List<(double, long)> orderingByCost = new();
                    for (long i = 0; i < CountPaths; i++)
                    {
                        if (pm[i] is { } v)
                        {
                            orderingByCost.Add((v.MinCost, i));
                        }
                    }

                    // Tuples sort by cost first and then by output index, so equal costs keep
                    // ascending index order.
                    orderingByCost.Sort();
                    _pathIndicesByIncreasingMinPathCost = orderingByCost.ToArray();
                }

                return _pathIndicesByIncreasingMinPathCost;
            }
        }

        /// <summary>
        ///     Array of path indices grouped by Path output index, with (path cost,output index)-tuples increasing according to
        ///     Path Cost. Rejected paths are left out.
        /// </summary>
        public (double, long)[] PathIndicesOrderedByIncreasingMaxPathCost
        {
            get
            {
                lock (_lock)
                {
                    if (_pathIndicesByIncreasingMaxPathCost != null)
                    {
                        return _pathIndicesByIncreasingMaxPathCost;
                    }

                    var pm = PathsMetrics;
                    List<(double, long)> orderingByCost = new();
                    for (long i = 0; i < CountPaths; i++)
                    {
                         if (pm[i] is { } v){
                            orderingByCost.Add((v.MaxCost, i));
                        }
                    }

                    // Same ordering rule as the minimum cost array, but keyed on MaxCost.
                    orderingByCost.Sort();
                    _pathIndicesByIncreasingMaxPathCost = orderingByCost.ToArray();
                }

                return _pathIndicesByIncreasingMaxPathCost;
            }
        }

        /// <summary>
        ///     Array of path indices grouped by Path output index, with (path length, output index)-tuples increasing according
        ///     to Path Length. Rejected paths are left out.
        /// </summary>
        public (long, long)[] PathIndicesOrderedByIncreasingPathLength
        {
            get
            {
                lock (_lock)
                {
                    if (_pathIndicesByIncreasingPathLength != null)
                    {
                        return _pathIndicesByIncreasingPathLength;
                    }

                    var pm = PathsMetrics;
                    List<(long, long)> orderingByLength = new();
                    for (long i = 0; i < CountPaths; i++)
                    {
                        if (pm[i] is { } v)
                        {
                            orderingByLength.Add((v.Length, i));
                        }
                    }
                    // Sorting by (length, index) breaks ties in length by ascending output index.
                    orderingByLength.Sort();
                    _pathIndicesByIncreasingPathLength = orderingByLength.ToArray();
                }

                return _pathIndicesByIncreasingPathLength;
            }
        }

        /// <summary>
        ///     Array of (path length, minimum path cost, maximum path cost)-indexed by output index. Similar to
        ///     <see cref="ResultPath"/> without the per-relationship details. Has null values for rejected paths.
        /// </summary>
        public PathMetrics?[] PathsMetrics
        {
            get
            {
                lock (_lock)
                {
                    // Metrics are computed once for every path index; the array is indexed by
                    // output index and holds null for rejected paths.
                    if (_pathMetrics == null)
                    {
                        List<PathMetrics?> pm = new();
                        for (long i = 0; i < CountPaths; i++)
                        {
                            pm.Add(((IKGFFPResultsInternal)this).AllPaths.ComputePathMetrics(i));
                        }
                        _pathMetrics = pm.ToArray();
                    }
                    return _pathMetrics;
                }
            }
        }

        /// <summary>
        /// True if found at least one relationship with a negative cost, which were converted to positive costs in the 
        /// search.
        /// </summary>
        public bool HasNegativeRelationshipsCostsConvertedToPositiveCosts => ((IKGFFPResultsInternal)this).FindPathsStatistics.countNegativeRelationshipsCostsConvertedToPositiveCosts != 0;

        /// <summary>
        ///   Reason for not finding any path, if countPaths = 0. If countPaths != 0 returns <see cref="FFPNoPathExplanation.kNoExplanation"/>
        /// </summary>
        public FFPNoPathExplanation NoPathExplanation => ((IKGFFPResultsInternal)this).FindPathsStatistics.noPathExplanation;

        /// <summary>
        ///     Number of queries performed by the algorithm to expand the paths from the origins.
        /// </summary>
        public ulong CountOriginExpansionQueries => ((IKGFFPResultsInternal)this).FindPathsStatistics.countOriginExpansionQueries;

        /// <summary>
        ///    Number of queries performed by the algorithm to expand the paths from the destinations.
        /// </summary>
        public ulong CountDestinationExpansionQueries => ((IKGFFPResultsInternal)this).FindPathsStatistics.countDestinationExpansionQueries;

        /// <summary>
        /// Number of queries performed by the algorithm to expand the paths from the waypoints.
        /// </summary>
        public ulong CountWaypointsExpansionQueries => ((IKGFFPResultsInternal)this).FindPathsStatistics.countWaypointsExpansionQueries;

        /// <summary>
        /// Number of unique nodes involved in the search.
        /// </summary>
        public ulong CountLocalGraphNodes => ((IKGFFPResultsInternal)this).FindPathsStatistics.countLocalGraphNodes;

        /// <summary>
        /// Number of unique edges involved in the search.
        /// </summary>
        public ulong CountLocalGraphEdges => ((IKGFFPResultsInternal)this).FindPathsStatistics.countLocalGraphEdges;

        /// <summary>
        /// A string detailing the URL of the service.
        /// </summary>
        public string ServiceURL { get; set; } = string.Empty;
        /// <summary>
        /// Shared by all instances, because it is static.
        /// </summary>
        private static readonly object _lock = new();

    }
}
