/*
 * One test checks when the reassign view's last screen may run, as its route id and network layer
 * change. The other resets the extension's event selections and watches its change notifications.
 */
using System;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The reassign edit's last screen and the event edit's fresh start, as the views drive them.
  public class ReassignAndEventEditTests
  {
    [Fact]
    public void TransferToAnotherLineRunsOnlyOnceTheNewRouteIsNamed()
    {
      var networkLayer = new LrsLayerInfo { LayerId = 5, Network = new Network { NetworkId = 1 } };
      var routeId = new RouteIdControlViewModel();
      // The route id control is bound to the same network layer as the view.
      routeId.Init(networkLayer, false);
      var view = new ReassignRouteViewModel3 { SelectedNetworkLayer = networkLayer, TransferRouteIdViewModel = routeId, IsTransferToAnotherLineMethod = true };

      // The transfer route has no id yet.
      Assert.False(view.ValidateRunnable());
      routeId.RouteId = "R9";
      Assert.True(view.ValidateRunnable());

      // Without a network layer the view is not runnable, even with a route id.
      view.SelectedNetworkLayer = null;
      Assert.False(view.ValidateRunnable());
    }

    [Fact]
    public void ResetEventClearsTheChosenRoutesAndAnnouncesNoClickMeasure()
    {
      var extension = new LocationReferencingExtension
      {
        SelectedRouteId = "R1", SelectedToRouteId = "R2", SelectedRouteEndDate = new DateTime(2030, 1, 1), SelectedRouteClickPointMeasure = 4.5
      };
      string announced = null;
      // The handler keeps only the last property name raised, so the check below is on the final
      // notification.
      extension.PropertyChanged += (sender, e) => announced = e.PropertyName;

      extension.ResetEvent();

      Assert.Null(extension.SelectedRouteId);
      Assert.Null(extension.SelectedToRouteId);
      Assert.Null(extension.SelectedRouteEndDate);
      Assert.True(double.IsNaN(extension.SelectedRouteClickPointMeasure));
      // The target measure is NaN after the reset too, although it was never set.
      Assert.True(double.IsNaN(extension.SelectedTargetRouteClickPointMeasure));
      Assert.Equal(nameof(LocationReferencingExtension.SelectedRouteClickPointMeasure), announced);
    }
  }
}
