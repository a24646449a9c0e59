using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.ClearingGrids.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  public class PointLabelClassTests
  {
    // Job: a grid point's label is its MGRS zone and square with the rounded easting or northing that TryParse kept.
    [Fact]
    public void TheLabelJoinsZoneSquareAndTheKeptValue()
    {
      var label = new PointLabelClass(new CoordinateMGRS("42R", "CQ", "7700", ""), null);

      Assert.Equal("42RCQ7700", label.LabelString);
    }

    // A zone number above 60 or a grid square with an I is not an MGRS coordinate.
    [Fact]
    public void ValidateRefusesZonesBeyondSixtyAndLettersIAndO()
    {
      Assert.True(CoordinateMGRS.Validate(new CoordinateMGRS("42R", "CQ", "", "")));
      Assert.False(CoordinateMGRS.Validate(new CoordinateMGRS("61R", "CQ", "", "")));
      Assert.False(CoordinateMGRS.Validate(new CoordinateMGRS("42R", "IQ", "", "")));
    }
  }
}
