using System.Collections.Generic;
using ArcGIS.Desktop.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Models;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // When several routes have a calibration point under the click, the edit calibration point tool lets the user pick
  // one: the dialog opens with the first picked, lists each route by its name (else its id), and OK accepts the pick.
  public class SelectRouteViewModelTests
  {
    [Fact]
    public void TheFirstRouteIsPickedAndOkAcceptsIt()
    {
      var named = new Route { RouteId = "R1", RouteName = "Main St" };
      var unnamed = new Route { RouteId = "R2" };
      var vm = new SelectRouteViewModel(new List<Route> { named, unnamed }, true);

      Assert.Same(named, vm.SelectedRoute);
      Assert.Equal(new[] { "Main St", "R2" }, new[] { vm.Routes[0].ToString(), vm.Routes[1].ToString() });

      vm.SelectedRoute = unnamed;
      vm.OnOkPressedCmd.Execute(null);

      Assert.True(vm.DialogResult);
      Assert.Same(unnamed, vm.SelectedRoute);
    }
  }
}
