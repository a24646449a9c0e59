using System.Reflection;
using ArcGIS.Desktop.GeoProcessing.SAModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  public class ModelFilesTests
  {
    // Job: a compared model's locate settings shown in the comparison; an optional setting left empty stays empty
    // (and does not fail the model's load), a set one reads as a sentence.
    [Fact]
    public void LocateSetting_EmptyOrSet_ShowsAsText()
    {
      var clean = typeof(GroupedComparisonParameters).GetMethod("GetCleanedString", BindingFlags.NonPublic | BindingFlags.Instance);
      var locate = JObject.Parse("{\"DistanceUnits\":\"\",\"RegionShape\":\"CIRCLE_SHAPE\"}");
      var gcp = new GroupedComparisonParameters();

      Assert.Equal(string.Empty, clean.Invoke(gcp, new object[] { locate, "DistanceUnits" }));
      Assert.Equal("Circle shape", clean.Invoke(gcp, new object[] { locate, "RegionShape" }));
    }
  }
}
