using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  /// <summary>
  /// The symbology pane's RGB page: three bands of the raster drawn as red, green and blue.
  /// </summary>
  internal class RGBColorizerViewModel : ColorizerViewModelBase
  {
    public RGBColorizerViewModel(BasicRasterLayer layer)
      : base(layer)
    {
    }
  }
}
