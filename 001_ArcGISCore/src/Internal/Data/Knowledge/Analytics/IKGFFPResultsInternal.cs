/*
 * Exposes a find-paths result's statistics and all its paths, both settable.
 */
namespace ArcGIS.Core.Internal.Data.Knowledge.Analytics
{
  public interface IKGFFPResultsInternal
  {
    FindPathsStatistics FindPathsStatistics { get; set; }
    AllPaths AllPaths { get; set; }
  }
}
