using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  /// <summary>
  /// The base of the symbology pane's colorizer pages of a raster layer.
  /// </summary>
  public abstract class ColorizerViewModelBase : SymbolizerViewModelBase
  {
    protected ColorizerViewModelBase(BasicRasterLayer layer)
      : base(layer, RendererTarget.Default)
    {
    }

    /// <summary>The page of a colorizer type for a raster layer; null for a type that has no page.</summary>
    public static ColorizerViewModelBase Create(RasterColorizerType colorizerType, BasicRasterLayer layer)
    {
      switch (colorizerType)
      {
        case RasterColorizerType.RGBColorizer:
          return new RGBColorizerViewModel(layer);
        default:
          return null;
      }
    }
  }
}
