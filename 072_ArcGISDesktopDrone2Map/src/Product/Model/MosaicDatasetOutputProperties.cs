namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// The names of the flags that a mosaic dataset output keeps among its properties (saved with
    /// the project) for the image collection steps that have run on it.
    /// </summary>
    internal static class MosaicDatasetOutputProperties
    {
        public const string MosaicCandidatesComputed = nameof(MosaicCandidatesComputed);
        public const string PyramidsAndStatsCalculated = nameof(PyramidsAndStatsCalculated);
        public const string MosaicDatasetPropertiesSet = nameof(MosaicDatasetPropertiesSet);
        public const string ColorBalanced = nameof(ColorBalanced);
        public const string SeamlinesBuilt = nameof(SeamlinesBuilt);
        /// <summary>
        /// Set when the dataset's items are to be cleared before it is used again.
        /// </summary>
        public const string PendingClear = nameof(PendingClear);
    }
}
