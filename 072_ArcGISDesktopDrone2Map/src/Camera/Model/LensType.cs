namespace ArcGIS.Desktop.Drone2Map.Camera.Model
{
    /// <summary>
    /// The lens of a camera; a camera is looked up by its image size and lens.
    /// </summary>
    internal enum LensType
    {
        Perspective,
        Fisheye
    }
}
