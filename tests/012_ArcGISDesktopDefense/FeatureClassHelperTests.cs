using ArcGIS.Desktop.Defense.Common.Helpers;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  public class FeatureClassHelperTests
  {
    // Rule: a grid layer name is refused when it starts with a digit, holds a reserved character or is too long;
    // a shapefile extension is not counted.
    [Fact]
    public void AGridLayerNameIsRefusedForALeadingDigitAReservedCharacterOrLength()
    {
      Assert.True(FeatureClassHelper.IsValidFeatureClassName("grid_a.shp"));
      Assert.False(FeatureClassHelper.IsValidFeatureClassName("1grid"));
      Assert.False(FeatureClassHelper.IsValidFeatureClassName("grid-a"));
      Assert.False(FeatureClassHelper.IsValidFeatureClassName(new string('g', 33)));
      Assert.Equal("F1_road", FeatureClassHelper.GetValidFieldName("1 road"));
    }
  }
}
