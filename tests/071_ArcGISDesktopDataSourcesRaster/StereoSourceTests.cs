using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.StereoMapping;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class StereoSourceTests
  {
    // The gallery's clear item empties the stereo map's source: its model's images go, and a map with none has nothing to clear.
    [Fact]
    public void ClearingTakesTheStereoModelOut()
    {
      var properties = new CIMMapStereoProperties { LeftImage = new CIMStandardDataConnection(), RightImage = new CIMStandardDataConnection(), IsInverted = true };

      Assert.True(StereoMapper.ClearStereoMapSource(properties));
      Assert.Null(properties.LeftImage);
      Assert.Null(properties.RightImage);
      Assert.True(properties.IsInverted);
      Assert.False(StereoMapper.HasStereoMapSource(properties));
      Assert.False(StereoMapper.ClearStereoMapSource(properties));
    }
  }
}
