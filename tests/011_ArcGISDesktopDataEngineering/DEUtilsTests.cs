using System.Globalization;
using ArcGIS.Desktop.DataEngineering;
using Xunit;

namespace Tests.DataEngineering
{
  public class DEUtilsTests
  {
    // A statistic shows two decimals, but one that would round to 0 keeps three significant digits.
    [Fact]
    public void ASmallStatisticIsNotShownAsZero()
    {
      var culture = CultureInfo.CurrentCulture;
      CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
      try
      {
        Assert.Equal("1,234.57", DEUtils.DoubleToStringZeroRule(1234.5678));
        Assert.Equal("0.00123", DEUtils.DoubleToStringZeroRule(0.0012345));
        Assert.Equal("0", DEUtils.DoubleToStringZeroRule(0));
      }
      finally
      {
        CultureInfo.CurrentCulture = culture;
      }
    }
  }
}
