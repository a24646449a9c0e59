/*
 * Topology rule kinds with fixed, gapped values from 0 to 46; a member without its own value takes
 * the previous one plus one.
 */
namespace ArcGIS.Core.Data.Topology {
  public enum TopologyRuleType {
    FeatureLargerThanClusterTolerance = 0,
    AreaNoGaps = 1,
    AreaNoOverlap = 3,
    /// <summary>
    /// AreaCoveredByAreaClass is 4 and AreaAreaCoverEachOther 5, following AreaNoOverlap at 3; no
    /// member takes 2 or 6.
    /// </summary>
    AreaCoveredByAreaClass,
    AreaAreaCoverEachOther,
    AreaCoveredByArea = 7,
    AreaNoOverlapArea,
    LineCoveredByAreaBoundary = 10,
    LineInsideArea,
    PointCoveredByAreaBoundary = 13,
    PointProperlyInsideArea = 15,
    AreaContainOnePoint,
    LineNoOverlap = 19,
    LineNoIntersection,
    LineNoDangles,
    LineNoPseudos,
    LineCoveredByLineClass = 26,
    LineNoOverlapLine = 28,
    PointCoveredByLine,
    PointCoveredByLineEndpoint = 31,
    PointDisjoint = 34,
    PointCoincidePoint,
    AreaBoundaryCoveredByLine = 37,
    AreaBoundaryCoveredByAreaBoundary,
    LineNoSelfOverlap,
    LineNoSelfIntersect,
    LineNoIntersectOrInteriorTouch,
    LineEndpointCoveredByPoint,
    AreaContainPoint = 43,
    LineNoMultipart,
    LineNoIntersectLine,
    LineNoIntersectOrInteriorTouchLine
  }
}
