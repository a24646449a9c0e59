/*
 * Four independent tests: engine layer rows become LrsLayerInfo objects, a split event view gets
 * its networks from the extension, the calibration point edit checks its measure and dates, and
 * field values are set by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Models;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // What the route edit views hand the engine and read from it: the LRS layer rows of the map,
  // the networks a view offers, the calibration point edit's checks and the field values.
  public class RouteEditEngineTests
  {
    [Fact]
    public void EngineLayerRowsBecomeTheMapsLrsLayers()
    {
      // Each row describes one layer, with its columns read by position: id, name, entity type as
      // an int, editing allowed, and a last column.
      var rows = new object[,] { { 3, "Network", (int)LrsEntityType.network, true, 1 }, { 7, "Events", (int)LrsEntityType.eventTable, false, 2 } };

      List<LrsLayerInfo> infos = LrsLayerInfo.FromRows(rows);

      Assert.Equal(new[] { 3, 7 }, infos.Select(info => info.LayerId));
      Assert.Equal(LrsEntityType.eventTable, infos[1].LrsEntityType);
      Assert.False(infos[1].AllowEditing);
      Assert.Equal(LrsConnectionType.direct_db, infos[1].LrsConnectionType);
      // Null rows give an empty list, not null.
      Assert.Empty(LrsLayerInfo.FromRows(null));
    }

    [Fact]
    public void ViewOffersTheEditableNetworksAndTheChosenOneFirst()
    {
      var editable = new LrsLayerInfo { LayerId = 1, LrsEntityType = LrsEntityType.network, AllowEditing = true };
      var chosen = new LrsLayerInfo { LayerId = 2, LrsEntityType = LrsEntityType.network, AllowEditing = true };
      var readOnly = new LrsLayerInfo { LayerId = 3, LrsEntityType = LrsEntityType.network };
      var events = new LrsLayerInfo { LayerId = 4, LrsEntityType = LrsEntityType.eventTable, AllowEditing = true };
      var extension = new LocationReferencingExtension { ActiveMapLrsLayerInfos = new List<LrsLayerInfo> { editable, chosen, readOnly, events }, SelectedRouteId = "R1" };
      var view = new SplitEventViewModel();

      // Fill returns the extension's selected route id. Only the editable networks are offered, so
      // the read-only network and the event table are left out.
      Assert.Equal("R1", RouteEditNetworks.Fill(view, extension));
      Assert.Equal(new[] { editable, chosen }, view.NetworkLayers);
      // With no network chosen on the extension, the first editable one is selected.
      Assert.Same(editable, view.SelectedNetworkLayer);

      // Once the extension has a chosen network, Fill selects it instead.
      extension.SelectedNetwork = chosen;
      RouteEditNetworks.Fill(view, extension);
      Assert.Same(chosen, view.SelectedNetworkLayer);
    }

    [Fact]
    public void CalibrationPointEditRunsOnlyWithAMeasureAndOrderedDates()
    {
      var view = new EditCalibrationPointViewModel();
      // A parsable measure and a from date with no to date make the edit runnable.
      view.SetModel(new CalibrationPointModel { RouteId = "R1", MeasureStr = "12.5", FromDate = new DateTime(2020, 1, 1) });
      Assert.Equal("R1", view.RouteId);
      Assert.True(view.ValidateRunnable());

      // A to date before the from date stops the run.
      view.ToDate = new DateTime(2019, 1, 1);
      Assert.False(view.ValidateRunnable());

      view.ToDate = null;
      // A measure that does not parse stops the run, even with the dates cleared.
      view.MeasureStr = "twelve";
      Assert.False(view.ValidateRunnable());
    }

    [Fact]
    public void FieldValueSetAgainReplacesItWhateverTheCase()
    {
      // Set returns the collection, so calls chain. Names match case-insensitively, so the second
      // call replaces the first value.
      var values = new FieldValues().Set("RouteId", "R1").Set("routeid", "R2");

      Assert.Equal(1, values.Count());
      Assert.Equal("R2", values.Get("ROUTEID"));
      // A name never set gives null.
      Assert.Null(values.Get("Measure"));
    }
  }
}
