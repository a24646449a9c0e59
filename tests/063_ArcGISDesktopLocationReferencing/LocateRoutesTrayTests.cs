using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The locate routes and measures tray: a network chosen offers its route id and route name
  // fields to look the route up by, the id first.
  public class LocateRoutesTrayTests
  {
    [Fact]
    public async Task ANetworkOffersItsRouteIdAndNameFields()
    {
      var tray = new LocationReferencingExtension().GetLocateRoutesAndMeasuresViewModel(-1);
      tray.SelectedNetworkLayer = new LrsLayerInfo { Network = new Network { PersistedFeatureClassRouteIdFieldName = "ROUTEID", RouteNameFieldName = "ROUTENAME" } };

      await tray.NetworkLayerChangedAsync();

      Assert.Equal(new[] { "ROUTEID", "ROUTENAME" }, tray.QueryIdFields);
      Assert.Equal("ROUTEID", tray.SelectedQueryIdField);
      Assert.True(tray.HasSelectedField);
      Assert.False(tray.IsValidRoute);
    }
  }
}
