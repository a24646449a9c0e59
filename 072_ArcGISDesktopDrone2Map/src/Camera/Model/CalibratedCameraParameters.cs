namespace ArcGIS.Desktop.Drone2Map.Camera.Model
{
    /// <summary>
    /// A camera's parameters as the adjustment calibrated them (kept apart from the parameters the
    /// images were added with).
    /// </summary>
    internal class CalibratedCameraParameters : CameraParameters
    {
    }
}
