using Geoprocessing.Controls;
using Xunit;

namespace Tests.GeoprocessingControls
{
  // The reclassification control (GPSARemap) reads each remap entry of the parameter's value into a row and writes the
  // rows back into the value.
  public class ReclassTests
  {
    // A range row is rounded to the digits of the field type; a unique value with a space is read from and written
    // back between quotes.
    [Fact]
    public void RemapRows_ReadAndWriteTheirEntries()
    {
      var range = new saReclass.saReclassRangeRow("1.23456789 2 3");
      Assert.Equal("1.234568 2 3", range.ToString(6));

      var value = new saReclass.saReclassValueRow("'a b' 4", false);
      Assert.Equal("a b", value.Value);
      Assert.Equal(4, value.New);
      Assert.Equal("'a b' 4", value.ToString());
    }
  }
}
