using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.SpaceTimeCube;
using Xunit;

namespace Tests.SpaceTimeCube
{
  // The ramp a cube theme is drawn with, built from the part's palette table by the theme's palette name.
  public class STCColorsTests
  {
    [Fact]
    public void DivergingPaletteGivesEquallyWeightedChainedSegments()
    {
      CIMMultipartColorRamp ramp = STCColors.GetColorFromList("Red-Blue (Continuous)_Diverging_2");

      Assert.Equal(10, ramp.ColorRamps.Length);
      Assert.All(ramp.Weights, weight => Assert.Equal(0.1, weight, 10));
      var segments = ramp.ColorRamps.Cast<CIMLinearContinuousColorRamp>().ToArray();
      for (int i = 0; i + 1 < segments.Length; i++)
        Assert.Equal(segments[i].ToColor.Values, segments[i + 1].FromColor.Values);
    }

    [Fact]
    public void UnknownPaletteGivesNoRamp()
    {
      Assert.Null(STCColors.GetColorFromList("Red-Blue (Continuous)"));
    }
  }
}
