using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  public class DistanceValuesTests
  {
    // A distance setting (e.g. the polygon trim distance) is kept as encoded text, read back and
    // shown with its plural units name.
    [Fact]
    public void DistanceSettingRoundTripsAndDescribesItsUnits()
    {
      var encoded = NAStringExtensions.DistanceValuesUtility.Encode(2.5, esriUnits.esriNauticalMiles);
      Assert.True(NAStringExtensions.DistanceValuesUtility.Decode(encoded, out var magnitude, out var units));
      Assert.Equal(2.5, magnitude);
      Assert.Equal(esriUnits.esriNauticalMiles, units);
      Assert.EndsWith(" Nautical Miles", NAStringExtensions.DistanceValuesUtility.Describe(2.5, units));
      Assert.Equal("3", NAStringExtensions.DistanceValuesUtility.Describe(3, esriUnits.esriUnknownUnits));
    }

    // A typed distance of "NaN" is refused like any other text that is not a number.
    [Fact]
    public void TypedDistanceNaNIsRefused()
    {
      var trimDistance = new DropDownOfPolygonTrimDistanceViewModel { EditMagnitudeText = "NaN" };
      Assert.NotEqual(string.Empty, trimDistance[nameof(trimDistance.EditMagnitudeText)]);
      trimDistance.EditMagnitudeText = "2";
      Assert.Equal(string.Empty, trimDistance[nameof(trimDistance.EditMagnitudeText)]);
    }
  }
}
