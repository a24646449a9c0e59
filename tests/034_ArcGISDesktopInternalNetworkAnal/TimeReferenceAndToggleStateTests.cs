using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping.NA;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  public class TimeReferenceAndToggleStateTests
  {
    // Which time inputs each analysis offers: the purpose-made fleet routing types only the
    // general ones, closest facility only the input date/time fields, origin-destination both others.
    [Fact]
    public void TimeReferenceCategoriesFollowTheSolveType()
    {
      Assert.True(NATimeReferenceEnumsConverter.QueryIsSupportedCategory(NASolveType.LastMileDelivery, NATimeReferenceTargetCategoryType.AllTimeInputs));
      Assert.False(NATimeReferenceEnumsConverter.QueryIsSupportedCategory(NASolveType.WasteCollection, NATimeReferenceTargetCategoryType.ArriveDepartTimeProps));
      Assert.False(NATimeReferenceEnumsConverter.QueryIsSupportedCategory(NASolveType.ClosestFacility, NATimeReferenceTargetCategoryType.ArriveDepartTimeProps));
      Assert.True(NATimeReferenceEnumsConverter.QueryIsSupportedCategory(NASolveType.OriginDestinationCostMatrix, NATimeReferenceTargetCategoryType.IndependentInputDateTimeFields));
      Assert.False(NATimeReferenceEnumsConverter.QueryIsSupportedCategory(NASolveType.Route, NATimeReferenceTargetCategoryType.IndependentInputDateTimeFields));
    }

    // The ribbon's directions toggle reads the same text whether or not the tri-state is disabled.
    [Fact]
    public void ToggleStateTextIgnoresTheDisabledTriState()
    {
      string on = NAEnumConverter.OutputToggleItemStateFlagToString(NAToggleItemStateFlag.On, NAPropertyType.OutputDirectionsToggleItemStateFlag);
      Assert.False(string.IsNullOrEmpty(on));
      Assert.Equal(on, NAEnumConverter.OutputToggleItemStateFlagToString(NAToggleItemStateFlag.On | NAToggleItemStateFlag.DisableTri, NAPropertyType.OutputDirectionsToggleItemStateFlag));
    }

    // A named toggle item stored as on and read-only comes back on and in the read-only list.
    [Fact]
    public void ReadOnlyToggleItemIsDecodedAsReadOnly()
    {
      string encoded = "Minutes\u0010" + (int)(NAToggleItemStateFlag.On | NAToggleItemStateFlag.ReadOnly);
      NAStringExtensions.ToggleItemStateFlagUtility.Decode(new[] { encoded, "Miles" }, out _, out var onNames, out _, out var readOnlyNames);
      Assert.Equal(new[] { "Minutes", "Miles" }, onNames);
      Assert.Equal(new[] { "Minutes" }, readOnlyNames);
    }
  }
}
