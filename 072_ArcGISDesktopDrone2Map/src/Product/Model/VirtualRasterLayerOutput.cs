using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// A product that is a layer of the project's maps (a raster function layer over another
    /// product) rather than a file: it is made in place, and its path is the layer's URI.
    /// </summary>
    internal abstract partial class VirtualRasterLayerOutput : ProjectOutput, IAddableToMap
    {
        protected VirtualRasterLayerOutput()
        {
            DataType = ProjectProductDataTypeEnum.SpectralIndexLayer;
            IsVirtualSourceFile = true;
            Flags |= ProjectOutputFlags.AlwaysCreateInPlace | ProjectOutputFlags.SupportsMapLayer;
        }

        /// <summary>
        /// The product is its layer, so it exists once it has the layer's URI.
        /// </summary>
        public override Task<bool> OutputExistsAsync() => Task.FromResult(!string.IsNullOrWhiteSpace(OutputPath));
    }
}
