namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// The fields of the engine's control point feature class, by the names of their properties.
    /// </summary>
    internal class ControlPointsFeatureClassDefinition
    {
        /// <summary>
        /// The kind of the point (the engine's control point types).
        /// </summary>
        public int Type { get; set; }
    }
}
