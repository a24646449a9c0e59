/*
 * Thirteen locating error kinds numbered 1 to 13, from invalid route ID to null extent; 0 names no
 * error kind.
 */
namespace ArcGIS.Core.Data.LinearReferencing {
  public enum LocatingErrorType {
    InvalidRouteID = 1,
    InvalidMeasure,
    CannotFindRoute,
    RouteShapeEmpty,
    CannotFindLocation,
    CannotFindExtent,
    FromPartialMatch,
    ToPartialMatch,
    RouteMValuesNull,
    RouteNotMAware,
    FromToPartialMatch,
    MultipleLocations,
    NullExtent,
  }
}
