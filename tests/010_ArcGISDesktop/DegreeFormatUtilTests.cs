using ArcGIS.Desktop.Core.Utilities;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class DegreeFormatUtilTests
  {
    // Minutes that round to 60 roll over away from zero, for negative values as for positive ones.
    [Fact]
    public void CalcDDM_RollsNegativeMinutesAwayFromZero()
    {
      var negative = DegreeFormatUtil.CalcDDM(-12.99999999999999);
      Assert.Equal(-13, negative.degrees);
      Assert.Equal(0.0, negative.minutes);

      var positive = DegreeFormatUtil.CalcDDM(12.99999999999999);
      Assert.Equal(13, positive.degrees);
      Assert.Equal(0.0, positive.minutes);
    }
  }
}
