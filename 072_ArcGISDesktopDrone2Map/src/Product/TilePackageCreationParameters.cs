using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// What a tile package is made of: the product whose layer is cached, where the package goes,
    /// its kind ("TILE_PACKAGE" or "TILE_PACKAGE_TPKX"), its levels and quality, and whether the
    /// cache takes the product's own spatial reference.
    /// </summary>
    internal class TilePackageCreationParameters
    {
        public IProjectOutput OutputProduct { get; set; }
        public string OutputTilePackagePath { get; set; }
        public string ExportCacheType { get; set; }
        public int MinTileLevel { get; set; }
        public int MaxTileLevel { get; set; }
        /// <summary>
        /// The tiles' quality (1 to 100), 75 as the packaging tool takes it when none is given.
        /// </summary>
        public int ExportQuality { get; set; } = 75;
        public bool UseItemSpatialReferenceForService { get; set; }
    }
}
