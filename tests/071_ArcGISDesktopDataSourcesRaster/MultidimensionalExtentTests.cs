using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class MultidimensionalExtentTests
  {
    private static MultidimensionalInfoHelper2 TwoVariables()
    {
      var helper = new MultidimensionalInfoHelper2();
      helper.Initialize("{\"variables\":[" +
        "{\"name\":\"temp\",\"dimensions\":[{\"name\":\"StdTime\",\"values\":[\"2000-01-01T00:00:00\",\"2000-02-01T00:00:00\",\"2000-03-01T00:00:00\"]}," +
        "{\"name\":\"Depth\",\"values\":[\"0\",\"10\"]}]}," +
        "{\"name\":\"salt\",\"dimensions\":[{\"name\":\"StdTime\",\"values\":[\"2000-01-01T00:00:00\"]}]}]}");
      return helper;
    }

    // The extent panel's pickers for the chosen variables: the start time list leads with "all",
    // the end list runs from the chosen start, and a range dimension only when a chosen variable has one.
    [Fact]
    public void ExtentPickersListTheChosenVariablesValues()
    {
      var helper = TwoVariables();

      var starts = helper.GetUnionOfAllDimensionValues(new[] { "temp" }, "StdTime", includeAllTimeLayers: true).ToList();
      Assert.True(starts[0].IsAll);
      Assert.Equal(4, starts.Count);

      var ends = helper.GetUnionOfAllDimensionValues(new[] { "temp" }, "StdTime", starts[2], null, false, true).ToList();
      Assert.Equal(new[] { starts[2], starts[3] }, ends);

      Assert.True(helper.HasAtLeastOnePropertyValue(new[] { "salt", "temp" }, "HasRangeDimension"));
      Assert.False(helper.HasAtLeastOnePropertyValue(new[] { "salt" }, "HasRangeDimension"));
      Assert.Null(helper.GetUnionOfAllDimensionValues(new[] { "salt" }, "Depth"));
    }
  }
}
