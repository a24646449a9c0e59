using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping.NA;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  // The text parameter values and tool paths of the geoprocessing tools that the analysis runs.
  public class GPToolParameterValuesTests
  {
    // Job: making a vehicle routing problem layer runs the tool of that name in the network analyst toolbox.
    [Fact]
    public void MakeVehicleRoutingProblemLayerRunsTheNamedTool()
    {
      var source = new NAGPToolParameterValuesSourceMakeNewNALayer(null, NASolveType.VehicleRoutingProblem);

      Assert.Equal(Constants.GPTools.ToolNames.MakeNewNALayer.GetToolPath(NASolveType.VehicleRoutingProblem),
        source.GetToolPath(NASolveType.VehicleRoutingProblem, Constants.GPTools.DefaultNameAdornments.Prefix));
    }

    // Job: adding locations from a data source given to the task (none typed in) passes that source to the tool,
    // each message once.
    [Fact]
    public async Task AddLocationsPassesTheTaskDataSourceToTheTool()
    {
      var source = new NAGPToolParameterValuesSourceLoadLocations(NASubDataLayerType.Stops, @"C:\data\stores.csv");

      var result = await source.GetParameterValuesAsTextAsync(new NALayerIdentifier(0, 0, NASolveType.Route), new[] { "Route", "Route\\Stops" });

      Assert.Equal(new[] { "Route", "Route\\Stops", @"C:\data\stores.csv" }, result.Item1);
      Assert.Single(result.Item2);
    }
  }
}
