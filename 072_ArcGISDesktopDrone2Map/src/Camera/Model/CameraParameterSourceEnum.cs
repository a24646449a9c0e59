namespace ArcGIS.Desktop.Drone2Map.Camera.Model
{
    /// <summary>
    /// Where a camera's parameters come from: the image's own metadata, the system camera
    /// database, or the user's camera database.
    /// </summary>
    internal enum CameraParameterSourceEnum
    {
        Image,
        CameraDB,
        UserDB
    }
}
