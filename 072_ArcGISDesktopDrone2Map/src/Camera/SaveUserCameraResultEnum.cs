namespace ArcGIS.Desktop.Drone2Map.Camera
{
    /// <summary>
    /// What the user chose when asked to save a camera to the user's camera database.
    /// </summary>
    internal enum SaveUserCameraResultEnum
    {
        Canceled,
        Updated
    }
}
