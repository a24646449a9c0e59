namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// What the pyramids and statistics step of the image collection builds; the skip factors are
    /// the wanted ones, fitted to the template when the step runs.
    /// </summary>
    internal class BuildPyramidsAndCalculateStatisticsParameters
    {
        public bool BuildPyramids { get; set; } = true;

        public bool CalculateStatistics { get; set; } = true;

        public bool EstimateStatistics { get; set; }

        public bool SkipExisting { get; set; } = true;

        public long XSkipFactor { get; set; } = 10;

        public long YSkipFactor { get; set; } = 10;
    }
}
