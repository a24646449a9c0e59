/*
 * Checks that ColorizerViewModelBase.Create returns the classify colorizer page, bound to the
 * given layer, for a raster layer whose properties set its colorizer type to ClassifyColorizer.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Raster.Symbology;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ClassifyColorizerPageTests
  {
    // Job: the symbology pane opens the classify page for a raster layer drawn with a classify colorizer.
    [Fact]
    public void ClassifyColorizedRasterLayerGetsTheClassifyPage()
    {
      // The colorizer type is stored as its int value, and the layer reads it back through
      // IInternalBasicRasterLayer.
      var properties = new PropertySet((LayerProperty.URI, "CIMPATH=map/landuse.json"), (LayerProperty.Name, "Land use"),
        (LayerProperty.ColorizerType, (int)RasterColorizerType.ClassifyColorizer));
      var layer = new RasterLayer();
      layer.Initialize(properties, new ManagedLayerProperties(properties));

      var page = ColorizerViewModelBase.Create(((IInternalBasicRasterLayer)layer).ColorizerType, layer);

      var classify = Assert.IsType<ClassifyColorizerViewModel>(page);
      Assert.Same(layer, classify.SelectedLayer);
    }
  }
}
