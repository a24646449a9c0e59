namespace ArcGIS.Desktop.Drone2Map.Mensuration
{
    /// <summary>
    /// The project's measurement (mensuration) services: the exporter that moves measurement
    /// geometries between the project and a geodatabase.
    /// </summary>
    internal class MensurationProjectService
    {
        public static MensurationProjectService Instance { get; } = new MensurationProjectService();

        internal MensurationGeometryExporter MensurationGeometryExporter { get; } = new MensurationGeometryExporter();
    }
}
