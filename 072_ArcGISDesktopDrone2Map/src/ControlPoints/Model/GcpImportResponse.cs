namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// The control that an import read: the ground control points and their image links.
    /// </summary>
    internal class GcpImportResponse
    {
        public GcpImportData ImportedData { get; set; } = new GcpImportData();

        public bool IsSuccess { get; set; }

        /// <summary>
        /// The import's callers read IsSuccess under this name.
        /// </summary>
        public bool Success { get => IsSuccess; set => IsSuccess = value; }

        /// <summary>
        /// Why the import failed; null where it didn't.
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// The control points and image links of an import.
    /// </summary>
    internal class GcpImportData
    {
        public ControlPointCollection GroundControlPoints { get; set; } = new ControlPointCollection();

        public ImageLinkCollection ImageLinks { get; set; } = new ImageLinkCollection();
    }
}
