namespace ArcGIS.Desktop.Drone2Map.Server.Model
{
    /// <summary>
    /// The portal's reply to a folder creation: success, or the error it gives.
    /// </summary>
    internal class CreateFolderResponse
    {
        public bool Success { get; set; }

        public ErrorResponse Error { get; set; }
    }
}
