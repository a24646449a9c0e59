/*
 * Lists fifteen report links, each pairing a check such as reprojection or control with a level of
 * Info, Warning or Error. Values run from 0 to 14 in declared order, so inserting a member
 * renumbers every member after it.
 */
namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    internal enum ReportLinkEnum
    {
        CalibratedImagesCloserLookWarning,
        CalibratedImagesCloserLookError,
        CameraCalibrationCloserLookError,
        ReprojectionCloserLookWarning,
        ReprojectionCloserLookError,
        ReprojectionErrorFlagInfo,
        ReprojectionErrorFlagWarning,
        ControlCloserLookInfo,
        ControlCloserLookWarning,
        CheckpointCloserLookInfo,
        CheckpointCloserLookWarning,
        ControlFlagWarning,
        CheckpointFlagWarning,
        OptimizedCameraParametersFlagInfo,
        OptimizedCameraParametersFlagWarning
    }
}
