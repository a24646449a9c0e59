using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product
{
    /// <summary>
    /// A map product made of tiles that can be merged into one raster, and that a tile package can
    /// be made from.
    /// </summary>
    internal abstract class MergeTilesEnabledOutputProduct : MapAddableProductModel
    {
        private bool _mergeTiles;

        protected MergeTilesEnabledOutputProduct(IDroneProject project) : base(project)
        {
        }

        /// <summary>
        /// The output type whose "mosaicTiles" setting says whether the tiles are merged.
        /// </summary>
        protected abstract ProjectProductTypeEnum MergedTilesType { get; }

        public bool MergeTiles
        {
            get => _mergeTiles;
            set
            {
                if (SetProperty(ref _mergeTiles, value) && !IsRefreshing)
                {
                    Project.SetOutputProductSetting(MergedTilesType, "mosaicTiles", value, true);
                }
            }
        }

        protected override void LoadOutputSettings()
        {
            base.LoadOutputSettings();
            if (Project != null)
            {
                MergeTiles = Project.GetOutputProductSetting<bool>(MergedTilesType, "mosaicTiles");
            }
        }

        /// <summary>
        /// The output types that a tile package of the product can be made from.
        /// </summary>
        internal abstract IReadOnlyList<ProjectProductTypeEnum> TilePackageOutputTypes { get; }

        /// <summary>
        /// The project's outputs of those types.
        /// </summary>
        internal IReadOnlyList<ITilePackageSource> TilePackageOutputs =>
            Project?.ProjectOutputs?.OfType<ITilePackageSource>().Where(x => TilePackageOutputTypes.Contains(x.Type)).ToList()
            ?? new List<ITilePackageSource>();

        /// <summary>
        /// The source that a tile package is made from: by default the one of the lowest priority
        /// number.
        /// </summary>
        internal virtual ITilePackageSource PreferredTilePackageSource() =>
            TilePackageOutputs.OrderBy(x => x.TilePackagePriority).FirstOrDefault();
    }
}
