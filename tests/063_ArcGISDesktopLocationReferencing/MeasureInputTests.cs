using System.Globalization;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // Measures typed by the user: a station-series network reads "12+34.5" as 1234.5; other input
  // that is no number stays null.
  public class MeasureInputTests
  {
    [Fact]
    public void StationNotationIsReadOnlyForStationSeriesNetworks()
    {
      CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

      Assert.Equal(1234.5, "12+34.5".ToNullableDouble(true));
      Assert.Null("12+34.5".ToNullableDouble(false));
      Assert.Null("12+34".ToNullableDouble(true));
    }
  }
}
