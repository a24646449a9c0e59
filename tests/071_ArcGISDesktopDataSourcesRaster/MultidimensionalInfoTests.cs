using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class MultidimensionalInfoTests
  {
    // A multidimensional raster's info as the engine gives it: its variables, each variable's
    // dimensions with their values, and the range dimension the pickers offer.
    [Fact]
    public void MultidimensionalInfoGivesVariablesDimensionsAndValues()
    {
      var helper = new MultidimensionalInfoHelper2();
      helper.Initialize("{\"variables\":[{\"name\":\"temp\",\"description\":\"Temperature\",\"dimensions\":[" +
        "{\"name\":\"StdTime\",\"values\":[\"2000-01-01T00:00:00\",\"2000-02-01T00:00:00\"]}," +
        "{\"name\":\"Depth\",\"hasRanges\":true,\"values\":[[\"0\",\"10\"]]}]}]}");

      Assert.True(helper.IsValid);
      Assert.Equal(new[] { "temp" }, helper.GetVariablesList());
      Assert.Equal("temp [StdTime=2, Depth=1] (Temperature)", helper.GetVariableInfos(true).Single().Value);
      Assert.Equal(3, helper.GetDimensionValues("StdTime", false).Count());
      var depth = helper.GetDimensionValues("Depth", true).Single();
      Assert.Equal(("0", "10"), (depth.Min, depth.Max));
      Assert.Equal("Depth", helper.GetPropertyValue<string>("RangeDimensionName"));
      Assert.True(helper.GetPropertyValue<bool>("IsRangeValueInterval"));
      Assert.False(helper.GetPropertyValue<bool>("HasOneTimeValue"));
    }

    // Text that is not JSON, or info without a variables list, leaves the helper without variables.
    [Theory]
    [InlineData("not json")]
    [InlineData("{\"dimensions\":[]}")]
    public void BrokenMultidimensionalInfoIsNotValid(string info)
    {
      var helper = new MultidimensionalInfoHelper2();
      helper.Initialize(info);

      Assert.False(helper.IsValid);
      Assert.Null(helper.GetVariablesList());
    }
  }
}
