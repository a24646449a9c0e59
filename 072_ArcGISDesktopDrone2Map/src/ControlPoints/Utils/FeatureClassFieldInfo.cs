namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    /// <summary>
    /// A field of a feature class that control points are read from: its name and alias.
    /// </summary>
    internal class FeatureClassFieldInfo
    {
        public string Name { get; set; }

        public string Alias { get; set; }
    }
}
