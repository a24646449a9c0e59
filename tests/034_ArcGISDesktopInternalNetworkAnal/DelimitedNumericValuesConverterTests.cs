using System.Globalization;
using System.Linq;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  public class DelimitedNumericValuesConverterTests
  {
    // The cutoffs typed into the ribbon's edit box ("15, 5, 10, 5") are read as distinct values in
    // ascending order and shown back in that order.
    [Fact]
    public void CutoffsAreReadSortedWithoutRepeatsAndShownBack()
    {
      var culture = CultureInfo.CurrentCulture;
      try
      {
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");

        var cutoffs = DelimitedNumericValuesConverter<double>.Parse("15, 5, 10,5 5.0").ToArray();

        Assert.Equal(new[] { 5.0, 10.0, 15.0 }, cutoffs);
        Assert.Equal("5, 10, 15", DelimitedNumericValuesConverter<double>.Describe(cutoffs));
      }
      finally
      {
        CultureInfo.CurrentCulture = culture;
      }
    }

    // One item that is no number makes the whole list empty, not a part of it.
    [Fact]
    public void AnItemThatIsNoNumberEmptiesTheList()
    {
      var culture = CultureInfo.CurrentCulture;
      try
      {
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");

        Assert.Empty(DelimitedNumericValuesConverter<double>.Parse("5, ten, 15"));
      }
      finally
      {
        CultureInfo.CurrentCulture = culture;
      }
    }
  }
}
