/*
 * Declares two internal enums naming the choices for retiring a route and for updating calibration
 * points during carto realignment.
 */
namespace ServiceContracts
{
    #region CartoRealignment

    /// <summary>
    /// With no explicit values, members number 0 to 3 in declared order, so reordering them changes
    /// their numbers.
    /// </summary>
    internal enum retireRouteType
    {
        deleteRouteAndCalibrationPoints,
        deleteRouteButNotCalibrationPoints,
        retireWholeRoute,
        retirePartialRoute
    }

    internal enum cartoRealignmentCalibrationPointUpdateMethod
    {
        proportionalSnap,
        deleteCPs,
        unknown
    }

    #endregion CartoRealignment
}
