/*
 * Adds to a drone project a read-only calibrated camera parameter list plus async clear and
 * refresh.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using ArcGIS.Desktop.Drone2Map.Camera.Model;

namespace ArcGIS.Desktop.Drone2Map.Project;

internal interface ICameraCalibrationEnabled : IDroneProject
{
    IReadOnlyList<CalibratedCameraParameters> CameraCalibration { get; }

    Task ClearCameraCalibrationAsync();

    Task RefreshCameraCalibrationAsync();
}
