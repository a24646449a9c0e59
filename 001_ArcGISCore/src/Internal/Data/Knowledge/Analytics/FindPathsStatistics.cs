/*
 * Plain COM-visible struct of counters from a find-paths run: a no-path explanation, then unsigned
 * 64-bit counts of paths, path relationships, zero-length paths, negative costs made positive,
 * origin, destination and waypoint expansion queries, and local graph nodes and edges.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Knowledge.Analytics;

namespace ArcGIS.Core.Internal.Data.Knowledge.Analytics
{
  [System.Runtime.InteropServices.ComVisible(true)]
  public struct FindPathsStatistics
  {
    public FFPNoPathExplanation noPathExplanation;
    public UInt64 countNegativeRelationshipsCostsConvertedToPositiveCosts;
    public UInt64 countZeroLengthPaths;
    public UInt64 countPathsRelationships;
    public UInt64 countPaths;
    public UInt64 countOriginExpansionQueries;
    public UInt64 countDestinationExpansionQueries;
    public UInt64 countWaypointsExpansionQueries;
    public UInt64 countLocalGraphNodes;
    public UInt64 countLocalGraphEdges;
  }
}
