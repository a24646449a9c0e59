/*
 * Reasons no path was found; None is 0 and the six reasons run 1 to 6, ending with reached max
 * path length.
 */
namespace ArcGIS.Core.Data.Knowledge.Analytics {
  public enum FFPNoPathExplanation {
    None,
    AllOriginsAreExcluded,
    AllDestinationsAreExcluded,
    AllOptionalWaypointsAreExcluded,
    AtLeastOneMandatoryEntityWaypointIsExcluded,
    AtLeastOneMandatoryRelationshipWaypointIsExcluded,
    ReachedMaxPathLength
  }
}
