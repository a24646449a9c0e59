using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class DisplayEffectsFactoryTests
  {
    // An effect row whose copies carry the scaling they were made for in their name.
    private class BlurRow : DisplayEffectDetailsViewModel
    {
      public BlurRow() : base(new CIMBlurEffect(), DisplayEffectItemType.AddEffect_Layer, null) { }

      public override List<CIMDisplayEffect> CopyAndScale(EffectParameterScaling parameterScaling) =>
        new List<CIMDisplayEffect> { new CIMBlurEffect { Name = parameterScaling.ToString() } };
    }

    // Job: the layer effects page writes the effects list back to the layer; with sizes locked it
    // keeps three scale dependent sets around the reference scale.
    [Fact]
    public void LockedSizesGiveThreeScaleDependentSetsAroundTheReferenceScale()
    {
      var rows = new ObservableCollection<DisplayEffectDetailsViewModel> { new BlurRow() };

      var effects = DisplayEffectsFactory.BuildUpdatedLayerEffectsArray(rows, true, 10000);

      var scaled = effects.Cast<CIMScaleDependentLayerEffect>().ToArray();
      Assert.Equal(new[] { 2500d, 10000d, 40000d }, scaled.Select(e => e.Scale));
      Assert.Equal(new[] { "Multiply", "None", "Divide" }, scaled.Select(e => e.Effects.Single().Name));
    }

    [Fact]
    public void UnlockedSizesGiveOneLayerEffectAndNoRowsNone()
    {
      var effects = DisplayEffectsFactory.BuildUpdatedLayerEffectsArray(new ObservableCollection<DisplayEffectDetailsViewModel> { new BlurRow(), new BlurRow() }, false, 10000);

      Assert.Equal(2, Assert.Single(effects).Effects.Length);
      Assert.Null(DisplayEffectsFactory.BuildUpdatedLayerEffectsArray(new ObservableCollection<DisplayEffectDetailsViewModel>(), false, 10000));
    }

    // Only the rasterized effects are held once per kind by the page.
    [Fact]
    public void OnlyBlurBloomAndDropShadowAreRasterEffects()
    {
      Assert.IsAssignableFrom<CIMRasterDisplayEffect>(Assert.Single(DisplayEffectsFactory.CreateDisplayEffect(DisplayEffectsFactory.DropshadowEffect)));
      Assert.All(DisplayEffectsFactory.CreateDisplayEffect(DisplayEffectsFactory.BrightnessContrastEffect), e => Assert.IsNotAssignableFrom<CIMRasterDisplayEffect>(e));
    }
  }
}
