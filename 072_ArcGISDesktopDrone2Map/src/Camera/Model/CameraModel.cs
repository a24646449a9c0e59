namespace ArcGIS.Desktop.Drone2Map.Camera.Model
{
    /// <summary>
    /// A camera the workspace knows (from a camera database or an image), with its parameters.
    /// </summary>
    internal class CameraModel
    {
        public CameraModel(CameraParameters parameters, bool isUserCamera = false)
        {
            Parameters = parameters;
            IsUserCamera = isUserCamera;
        }

        public CameraParameters Parameters { get; }

        /// <summary>
        /// A camera of the user's camera database (the user may edit and remove it).
        /// </summary>
        public bool IsUserCamera { get; }

        public string CameraID => Parameters?.CameraID;
    }
}
