using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class RasterIndicesAndActivePortalTests
  {
    // A preset index takes its bands and then its own constants (SAVI's soil brightness correction).
    [Fact]
    public void PresetIndexArgumentsAreItsMethodBandsAndConstants()
    {
      var args = RasterIndicesGallery.CreateFunctionArguments("esri_rasterIndex_SAVI", esriBandArithmeticMethod.SAVI, new[] { 4, 3 });

      Assert.Equal((int)esriBandArithmeticMethod.SAVI, args[RasterIndicesGallery.c_argMethod]);
      Assert.Equal("4 3 0.5", args[RasterIndicesGallery.c_argBandIndexes]);
    }

    // A user defined index gets its expression over the bands; without known bands only the method is set.
    [Fact]
    public void UserDefinedIndexGetsItsExpressionAndUnknownBandsLeaveTheDefaults()
    {
      var ndwi = RasterIndicesGallery.CreateFunctionArguments("esri_rasterIndex_NDWI", esriBandArithmeticMethod.UserDefined, new[] { 2, 5 });
      Assert.Equal("(B2-B5)/(B2+B5)", ndwi[RasterIndicesGallery.c_argBandIndexes]);

      var unknownBands = RasterIndicesGallery.CreateFunctionArguments("esri_rasterIndex_NDVI", esriBandArithmeticMethod.NDVI, null);
      Assert.False(unknownBands.ContainsKey(RasterIndicesGallery.c_argBandIndexes));
    }

    // The portal's record says whether it is the online organization; the user's privileges say what imagery the user may make.
    [Fact]
    public void ActivePortalAnswersFromThePortalAndUserRecords()
    {
      var portalSelf = new Dictionary<string, object> { { "isPortal", false }, { "currentVersion", "11.3" } };
      var userSelf = new Dictionary<string, object>
      {
        { "username", "analyst" },
        { "privileges", new object[] { "portal:publisher:publishTiledImagery", "premium:publisher:rasteranalysis" } }
      };
      var info = new ActivePortalInfo("https://example.org/portal", portalSelf, userSelf);

      Assert.True(info.IsAGOL);
      Assert.Equal(new System.Version(11, 3), info.Version);
      Assert.True(info.UserCanCreateTiledImageryLayer);
      Assert.False(info.UserCanCreateDynamicImageryLayer);
      Assert.True(info.UserCanDoOrthoMapping);

      var unknown = new ActivePortalInfo(null, null, null);
      Assert.Null(unknown.IsAGOL);
      Assert.False(unknown.UserCanDoRasterAnalysis);
    }
  }
}
