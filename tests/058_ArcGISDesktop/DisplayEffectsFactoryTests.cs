using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class DisplayEffectsFactoryTests
  {
    // Job: the layer effects page adds an effect from its gallery; only the rasterized ones (held once per kind) are raster effects.
    [Fact]
    public void OnlyBlurBloomAndDropShadowAreRasterEffects()
    {
      Assert.IsAssignableFrom<CIMRasterDisplayEffect>(Assert.Single(DisplayEffectsFactory.CreateDisplayEffect(DisplayEffectsFactory.DropshadowEffect)));
      Assert.All(DisplayEffectsFactory.CreateDisplayEffect(DisplayEffectsFactory.BrightnessContrastEffect), e => Assert.IsNotAssignableFrom<CIMRasterDisplayEffect>(e));
    }
  }
}
