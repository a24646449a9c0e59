using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class LayerElevationModeTests
  {
    // Job: a layer whose heights come from a numeric field shows that field checked in the relative-to-ground mode.
    [Fact]
    public async System.Threading.Tasks.Task SingleLayerShowsItsHeightField()
    {
      var info = new LayerElevationInfo { FeatureClassHasZ = true, NumericFields = new List<string> { "HEIGHT", "FLOORS" }, FeatureElevationExpression = "[FLOORS]", VerticalExaggeration = 2 };
      var mode = new RelativeToGroundViewModel();
      await mode.Initialize(new List<LayerElevationInfo> { info }, false);

      Assert.True(mode.CanUseGeometryZValues);
      Assert.True(mode.CheckedFieldOption);
      Assert.Equal("FLOORS", mode.SelectedNumericField);
      Assert.Equal(2, mode.VerticalExaggeration);

      mode.SelectedNumericField = "HEIGHT";
      Assert.Equal("[HEIGHT]", info.FeatureElevationExpression);
    }

    // With several layers, Z values are offered only when all have them, and each layer's own expression is dropped.
    [Fact]
    public async System.Threading.Tasks.Task SeveralLayersWithoutZLoseTheirExpressions()
    {
      var withZ = new LayerElevationInfo { FeatureClassHasZ = true, FeatureElevationExpression = "[A]" };
      var withoutZ = new LayerElevationInfo { FeatureClassHasZ = false, FeatureElevationExpression = "[B]" };
      var mode = new RelativeToGroundViewModel();
      await mode.Initialize(new List<LayerElevationInfo> { withZ, withoutZ }, false);

      Assert.False(mode.CanUseGeometryZValues);
      Assert.False(mode.CanUseFieldOption);
      Assert.Equal(string.Empty, withZ.FeatureElevationExpression);
      Assert.Equal(string.Empty, withoutZ.FeatureElevationExpression);
    }
  }
}
