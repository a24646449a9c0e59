using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Raster
{
  /// <summary>Raster layer helpers that the raster extensions share.</summary>
  internal static partial class DataSourceRasterHelper
  {
    /// <summary>
    /// The raster layer that holds a layer's multidimensional properties: a mosaic layer's image
    /// sub-layer, the layer itself when it is a raster layer; null for any other layer.
    /// </summary>
    public static IInternalBasicRasterLayer GetMultidimensionalRasterLayer(Layer layer) =>
      layer is MosaicLayer mosaicLayer ? mosaicLayer.GetImageLayer() : layer as IInternalBasicRasterLayer;
  }
}
