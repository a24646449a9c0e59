using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Raster.Symbology;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class RasterUniqueValuePageTests
  {
    // Job: the symbology pane opens the unique value page for a raster layer drawn with a unique value colorizer.
    // (The page's generation of its classes goes through its value field picker, which needs WPF, so it runs in no test here.)
    [Fact]
    public void UniqueValueColorizedRasterLayerGetsTheUniqueValuePage()
    {
      var properties = new PropertySet((LayerProperty.URI, "CIMPATH=map/landcover.json"), (LayerProperty.Name, "Land cover"),
        (LayerProperty.ColorizerType, (int)RasterColorizerType.UniqueValueColorizer));
      var layer = new RasterLayer();
      layer.Initialize(properties, new ManagedLayerProperties(properties));

      var page = ColorizerViewModelBase.Create(((IInternalBasicRasterLayer)layer).ColorizerType, layer);

      var uniqueValues = Assert.IsType<UniqueValueColorizerViewModel>(page);
      Assert.Same(layer, uniqueValues.SelectedLayer);
      Assert.Empty(uniqueValues.UniqueValuesCollection);
    }
  }
}
