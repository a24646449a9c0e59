using System.Collections.Generic;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The route id boxes of a route edit: on a network whose route id is made of several fields the
  // id is their values joined in field order, and the fields still empty are named.
  public class RouteIdEntryTests
  {
    private static LrsLayerInfo NetworkLayer(bool autoGenerateRouteId, params string[] routeIdFields)
    {
      var network = new Network { AutoGenerateRouteId = autoGenerateRouteId, RouteFieldNames = new List<RouteIdField>() };
      foreach (var field in routeIdFields)
        network.RouteFieldNames.Add(new RouteIdField { Name = field });
      return new LrsLayerInfo { Network = network };
    }

    [Fact]
    public void AMultiFieldRouteIdJoinsItsFieldsAndNamesTheEmptyOnes()
    {
      var entry = new RouteIdControlViewModel();
      entry.Init(NetworkLayer(false, "County", "Route"), false);

      Assert.True(entry.IsMultiFieldRouteId);
      entry.RouteIdFields[1].Value = "101";
      Assert.Equal(new List<string> { "County" }, entry.MissingRequiredValues());

      entry.RouteIdFields[0].Value = "SD";
      Assert.Equal("SD101", entry.RouteId);
      Assert.Empty(entry.MissingRequiredValues());
    }

    [Fact]
    public void AnErrorShowsOnTheBoxItIsRaisedOnAndAChangeOfNetworkClearsIt()
    {
      var entry = new RouteIdControlViewModel();
      entry.Init(NetworkLayer(true), false);
      Assert.False(entry.IsMultiFieldRouteId);

      entry.RaiseError(false, "name taken");
      Assert.Equal("name taken", entry[nameof(RouteIdControlViewModel.RouteName)]);
      Assert.Null(entry[nameof(RouteIdControlViewModel.RouteId)]);

      entry.Init(NetworkLayer(false), false);
      Assert.Null(entry.Error);
    }
  }
}
