using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology.Histogram
{
  /// <summary>
  /// The symbology pane's histogram page of a raster layer.
  /// </summary>
  internal class InteractiveHistogramViewModel : SymbolizerViewModelBase
  {
    public InteractiveHistogramViewModel(BasicRasterLayer layer)
      : base(layer, RendererTarget.Default)
    {
    }
  }
}
