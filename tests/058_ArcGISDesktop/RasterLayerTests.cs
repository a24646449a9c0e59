/*
 * Checks that layers take their state from a PropertySet passed to Initialize and follow later
 * SyncProperty calls. A raster layer reports its colorizer, what it can render, its adjustments
 * and its multidimensional flag through IInternalBasicRasterLayer. A feature layer has no template
 * until one is synced as serialized XML.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Xunit;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace Tests.ArcGISDesktopMapping
{
  public class RasterLayerTests
  {
    // Job: a raster layer reports its rendering state (colorizer kind, what it can render, brightness,
    // multidimensional source) as the engine hands it over, and follows the engine's changes.
    [Fact]
    public void RasterLayerTakesItsRenderingStateFromTheEngineAndFollowsItsChanges()
    {
      // The colorizer type is passed as an int and read back as the enum. Contrast is not in the
      // set, and the layer reports 0 for it.
      var properties = new PropertySet(
        (LayerProperty.URI, "CIMPATH=map/dem.json"), (LayerProperty.Name, "DEM"),
        (LayerProperty.ColorizerType, (int)RasterColorizerType.StretchColorizer), (LayerProperty.CanRenderRGB, false),
        (LayerProperty.CanRenderClassify, true), (LayerProperty.Brightness, 10), (LayerProperty.Gamma, 1.5),
        (LayerProperty.IsMultidimensional, true), (LayerProperty.CustomSymbologyName, "Elevation"));
      var layer = new RasterLayer();
      layer.Initialize(properties, new ManagedLayerProperties(properties));
      // The rendering state can be read only through the internal interface.
      IInternalBasicRasterLayer internalLayer = layer;

      Assert.Equal("DEM", layer.Name);
      Assert.Equal(RasterColorizerType.StretchColorizer, internalLayer.ColorizerType);
      Assert.False(internalLayer.CanRenderRGB);
      Assert.True(internalLayer.CanRenderClassify);
      Assert.Equal(10, internalLayer.Brightness);
      Assert.Equal(0, internalLayer.Contrast);
      Assert.Equal(1.5, internalLayer.Gamma);
      Assert.True(internalLayer.IsMultidimensional);
      Assert.Equal("Elevation", internalLayer.CustomSymbologyName);

      // Each synced property replaces the value read at Initialize.
      layer.SyncProperty(LayerProperty.ColorizerType, (int)RasterColorizerType.RGBColorizer);
      layer.SyncProperty(LayerProperty.CanRenderRGB, true);
      Assert.Equal(RasterColorizerType.RGBColorizer, internalLayer.ColorizerType);
      Assert.True(internalLayer.CanRenderRGB);
    }

    // The symbology pane picks its editor by the template a layer was made from.
    [Fact]
    public void LayerReportsTheTemplateItWasMadeFrom()
    {
      var layer = new FeatureLayer();
      var properties = new PropertySet((LayerProperty.URI, "CIMPATH=map/trees.json"), (LayerProperty.Name, "Trees"));
      layer.Initialize(properties, new ManagedLayerProperties(properties));
      // With no template property in the set, LayerTemplate is null.
      Assert.Null(layer.LayerTemplate);

      // The template arrives as serialized CIM XML and is read back as a CIMLayerTemplate with its
      // id.
      layer.SyncProperty(LayerProperty.LayerTemplate, XmlUtil.SerializeCartoXObject(new CIMLayerTemplate { LayerTemplateId = "esriIconsLayerTemplate" }));
      Assert.Equal("esriIconsLayerTemplate", layer.LayerTemplate?.LayerTemplateId);
    }
  }
}
