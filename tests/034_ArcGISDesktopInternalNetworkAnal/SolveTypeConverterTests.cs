using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping.NA;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  public class SolveTypeConverterTests
  {
    // A ribbon setting reports its change under its analysis's property group; settings that all
    // analyses share fall in the generic group.
    [Fact]
    public void SettingMapsToItsAnalysisGroup()
    {
      var solveType = NASolveTypeConverter.PropertyTypeToSolveType(NAPropertyType.LocationAllocation_Capacity);
      Assert.Equal(NASolveType.LocationAllocation, solveType);
      Assert.Equal("NALocationAllocationProperties", NASolveTypeConverter.SolveTypeToPropChangedName(solveType));
      Assert.Equal("NAGenericProperties", NASolveTypeConverter.SolveTypeToPropChangedName(NASolveTypeConverter.PropertyTypeToSolveType(NAPropertyType.FleetRouting_MaxRouteTotalTime)));
    }

    // The solver's internal name leads back to its analysis; an unknown name and a number that
    // names no analysis give none.
    [Fact]
    public void InternalNamesRoundTripAndUnknownsGiveNone()
    {
      Assert.Equal(NASolveType.Route, NASolveTypeConverter.InternalNameToSolveType(NASolveTypeConverter.SolveTypeToInternalName(NASolveType.Route)));
      Assert.Equal(NASolveType.None, NASolveTypeConverter.InternalNameToSolveType("NoSuchSolver"));
      Assert.Equal(NASolveType.None, NASolveTypeConverter.ParseSolveType("99"));
      Assert.Equal(NASolveType.ServiceArea, NASolveTypeConverter.ParseSolveType("ServiceArea"));
    }
  }
}
