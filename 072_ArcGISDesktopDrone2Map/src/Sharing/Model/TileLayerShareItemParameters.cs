using System;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// The parameters of an item shared as a tile layer: its tiles are packaged for the levels
    /// chosen in the tiling scheme and the package published as a tiled map service.
    /// </summary>
    internal class TileLayerShareItemParameters : ShareItemParametersBase
    {
        internal TileLayerShareItemParameters(IShareItem shareItem, LodInfo lodInfo, Uri portalUri, bool autoAddToCatalog = false) : base(shareItem, portalUri, autoAddToCatalog)
        {
            LodInfo = lodInfo;
            MinTileLevel = lodInfo?.MinLevel ?? 0;
            MaxTileLevel = lodInfo?.MaxLevel ?? 0;
        }

        /// <summary>
        /// The tiling scheme's levels.
        /// </summary>
        public LodInfo LodInfo { get; }

        public int MinTileLevel { get; set; }

        public int MaxTileLevel { get; set; }

        /// <summary>
        /// Whether the package is a .tpkx rather than a .tpk.
        /// </summary>
        public bool IsTpkx { get; set; } = true;

        /// <summary>
        /// Whether the service is tiled in the item's spatial reference rather than in Web Mercator.
        /// </summary>
        public bool UseItemSpatialReferenceForService { get; set; }

        public override D2MServiceType ServiceType => D2MServiceType.MapServer;

        public override D2MUploadItemType UploadType => D2MUploadItemType.TilePackage;
    }
}
