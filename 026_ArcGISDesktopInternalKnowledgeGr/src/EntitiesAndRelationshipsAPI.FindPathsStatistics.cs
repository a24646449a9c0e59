using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [ComVisible(true)]
  public struct FindPathsStatistics
  {
    /// <summary>
    /// When countPaths is 0, this field says why. None = 0 also appears when paths were found.
    /// </summary>
    public FFPNoPathExplanation noPathExplanation;
    public ulong countZeroLengthPaths;
    public ulong countPathsRelationships;
    public ulong countPaths;
    public ulong countOriginExpansionQueries;
    public ulong countDestinationExpansionQueries;
    public ulong countWaypointsExpansionQueries;
    public ulong countLocalGraphNodes;
    public ulong countLocalGraphEdges;
  }
}
