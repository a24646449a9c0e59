namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// A ground control point read by an import, before it is added to the project.
    /// </summary>
    internal class ImportedGroundControlPoint
    {
        public GroundControlPoint Gcp { get; set; }
    }

    /// <summary>
    /// A ground control point read from a feature of a geodatabase feature class; the feature's
    /// object id finds its attachments (the control photos).
    /// </summary>
    internal class GdbImportedGroundControlPoint : ImportedGroundControlPoint
    {
        public long ObjectId { get; set; }
    }
}
