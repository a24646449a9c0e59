/*
 * Four route retirement modes for RetireRoute; implicit values zero to three cross COM.
 */
namespace ServiceContracts
{
    enum RetireRouteType
    {
        deleteRouteAndCalibrationPoints,
        deleteRouteButNotCalibrationPoints,
        retireWholeRoute,
        retirePartialRoute
    }
}
