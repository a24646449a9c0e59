namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// How the seamlines of the image collection are computed and blended; the values are the
    /// build seamlines tool's own.
    /// </summary>
    internal class BuildSeamlinesParameters
    {
        /// <summary>
        /// RADIOMETRY, GEOMETRY, DISPARITY, EDGE_DETECTION or VORONOI.
        /// </summary>
        public string ComputationMethod { get; set; } = "RADIOMETRY";

        /// <summary>
        /// BOTH, INSIDE or OUTSIDE.
        /// </summary>
        public string BlendType { get; set; } = "BOTH";

        /// <summary>
        /// Null leaves the tool's blend width.
        /// </summary>
        public double? BlendWidth { get; set; }
    }
}
