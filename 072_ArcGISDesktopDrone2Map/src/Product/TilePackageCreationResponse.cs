namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// How a tile package job ended: whether it made the package (and where), whether it was
    /// cancelled, and the message of a failure.
    /// </summary>
    internal class TilePackageCreationResponse
    {
        public bool IsSuccess { get; set; }
        public bool WasCancelled { get; set; }
        public string TilePackagePath { get; set; }
        public string Message { get; set; }
    }
}
