using System;
using System.Globalization;
using ArcGIS.Desktop.DataEngineering;
using Xunit;

namespace Tests.DataEngineering
{
  public class DEUtilsTests
  {
    // A date field's time interval is told in the largest unit that fits, with two decimals.
    [Fact]
    public void ADateFieldsIntervalIsToldInTheLargestUnitThatFits()
    {
      var culture = CultureInfo.CurrentCulture;
      CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
      try
      {
        Assert.StartsWith("1.5 ", DEField.GetInterval(TimeSpan.FromDays(45)));
        Assert.StartsWith("2 ", DEField.GetInterval(TimeSpan.FromDays(730)));
      }
      finally
      {
        CultureInfo.CurrentCulture = culture;
      }
    }
  }
}
