namespace ArcGIS.Core.Data.Knowledge.Analytics
{
    /// <summary>
    /// Path length, and minimum and maximum costs
    /// </summary>
    public readonly struct PathMetrics
    {
        /// <summary>
        /// Path length.
        /// </summary>
        public readonly long Length;

        /// <summary>
        ///  Minimum path cost.
        /// </summary>
        public readonly double MinCost;

        /// <summary>
        /// Maximum path cost.
        /// </summary>
        public readonly double MaxCost;

        /// <summary>
        /// Values are stored as given, with no check that MinCost does not exceed MaxCost.
        /// </summary>
        public PathMetrics(long length, double minCost, double maxCost)
        {
            Length = length;
            MinCost = minCost;
            MaxCost = maxCost;
        }
    }
}
