namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// The limits the mosaic candidates are chosen by; a null value leaves the tool's own.
    /// </summary>
    internal class ComputeMosaicCandidateParameters
    {
        public double? MaximumAreaOverlap { get; set; }

        public double? MaximumAreaLossAllowed { get; set; }
    }
}
