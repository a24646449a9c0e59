using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Workspace;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    /// <summary>
    /// Decides which of the project's outputs a sharing pane lists.
    /// </summary>
    internal abstract class ShareItemDisplayFilter
    {
        public abstract bool IsShown(IProjectOutput output);
    }

    /// <summary>
    /// Lists the outputs of the product types given.
    /// </summary>
    internal class ShareByProductTypeDisplayFilter : ShareItemDisplayFilter
    {
        private readonly IReadOnlyList<ProjectProductTypeEnum> _types;

        public ShareByProductTypeDisplayFilter(IReadOnlyList<ProjectProductTypeEnum> types)
        {
            _types = types ?? [];
        }

        public override bool IsShown(IProjectOutput output) => output != null && _types.Contains(output.Type);
    }

    /// <summary>
    /// Lists the vector outputs (clipped ones too), shared as feature layers.
    /// </summary>
    internal class ShareFeatureLayerDisplayFilter : ShareItemDisplayFilter
    {
        public override bool IsShown(IProjectOutput output) =>
            output?.DataType is ProjectProductDataTypeEnum.Vector or ProjectProductDataTypeEnum.ClippedVector;
    }

    /// <summary>
    /// Lists the outputs of the data types given, except those of the product types excluded.
    /// </summary>
    internal class ShareByProductDataTypeDisplayFilter : ShareItemDisplayFilter
    {
        private readonly IReadOnlyList<ProjectProductDataTypeEnum> _dataTypes;
        private readonly IReadOnlyList<ProjectProductTypeEnum> _excludedTypes;

        public ShareByProductDataTypeDisplayFilter(IReadOnlyList<ProjectProductDataTypeEnum> dataTypes, IReadOnlyList<ProjectProductTypeEnum> excludedTypes)
        {
            _dataTypes = dataTypes ?? [];
            _excludedTypes = excludedTypes ?? [];
        }

        public override bool IsShown(IProjectOutput output) =>
            output != null && _dataTypes.Contains(output.DataType) && !_excludedTypes.Contains(output.Type);
    }

    /// <summary>
    /// Lists the raster outputs shared as tile layers (rasters, clipped rasters, virtual raster
    /// layers and mosaic datasets).
    /// </summary>
    internal class TiledRasterShareDisplayFilter : ShareItemDisplayFilter
    {
        public override bool IsShown(IProjectOutput output) =>
            output is RasterOutput or ClippedRasterOutput or VirtualRasterLayerOutput or MosaicDatasetOutput;
    }

    /// <summary>
    /// Lists the outputs shared as scene layers: the point clouds (LAS and SLPK, clipped ones
    /// too), the SLPK meshes and the Gaussian splats.
    /// </summary>
    internal class SceneLayerShareDisplayFilter : ShareItemDisplayFilter
    {
        private static readonly IReadOnlyList<ProjectProductTypeEnum> _pointCloudTypes =
        [
            ProjectProductTypeEnum.LasPointCloud,
            ProjectProductTypeEnum.DSMPointCloud,
            ProjectProductTypeEnum.ClippedLasPointCloud,
            ProjectProductTypeEnum.ClippedDSMPointCloud,
            ProjectProductTypeEnum.ThreeDTiles3DGaussianSplats
        ];

        public override bool IsShown(IProjectOutput output) =>
            output != null && (_pointCloudTypes.Contains(output.Type) || WorkspaceInterface.SlpkTypes.Contains(output.Type));
    }

    /// <summary>
    /// Lists the outputs that any of the filters given lists.
    /// </summary>
    internal class ShareByCompositeDisplayFilter : ShareItemDisplayFilter
    {
        private readonly IReadOnlyList<ShareItemDisplayFilter> _filters;

        public ShareByCompositeDisplayFilter(IReadOnlyList<ShareItemDisplayFilter> filters)
        {
            _filters = filters ?? [];
        }

        public override bool IsShown(IProjectOutput output) => _filters.Any(x => x.IsShown(output));
    }
}
