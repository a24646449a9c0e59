/*
 * Holds, as plain properties, what the first reassign screen hands to the screens after it: the
 * source section, the target route and line, the method and the recalibration switches.
 * HighlightSelectedRoutes maps row indexes of RoutesToRetire to object ids and selects those
 * routes on the network layer on the worker thread, zooming to them on request. RunReassignAsync
 * chooses the station series service call or the plain one by network and passes its result to
 * RouteEditNetworks.Report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// What the reassign screens after the first carry on from it: the source section, the target
  /// route and line, the method and switches; the routes the edit retires are highlighted on the
  /// map, and the reassignment runs from here.
  /// </summary>
  internal abstract class ReassignRouteStepViewModel : BaseRouteEditViewModel
  {
    public List<RetireRouteInfo> RoutesToRetire { get; set; }
    public FeatureClass NetworkFeatureClass { get; set; }
    public RouteIdControlViewModel RouteIdViewModel { get; set; }
    public MapPoint FromMeasureClickPoint { get; set; }
    public MapPoint ToMeasureClickPoint { get; set; }
    public string SourceLineId { get; set; }
    public string SourceLineName { get; set; }
    public long SourceLineOrder { get; set; }
    public string SourceRouteId { get; set; }
    public string SourceRouteName { get; set; }
    public string SourceToRouteId { get; set; }
    public string SourceToRouteName { get; set; }
    public DateTime? StartDate { get; set; }
    public double SourceFromM { get; set; }
    public double SourceToM { get; set; }
    public bool ReassignWholeRoute { get; set; }
    public bool ReassignToNewRoute { get; set; }
    public string TargetLineId { get; set; }
    public string TargetLineName { get; set; }
    public long TargetLineOrder { get; set; }
    public string ReassignRouteId { get; set; }
    public string ReassignRouteName { get; set; }
    public double ReassignFromM { get; set; }
    public double ReassignToM { get; set; }
    public bool RecalibrateSourceRouteDownstream { get; set; }
    public bool RecalibrateReassignRouteDownstream { get; set; }
    public bool TransferCalibrationPoints { get; set; }
    public bool IsAttributesTableOutdated { get; set; }
    public string ReassignMethod { get; set; }

    /// <summary>
    /// False while no route id control view model is set.
    /// </summary>
    public bool IsAutoGenerateRouteId => RouteIdViewModel != null && RouteIdViewModel.IsAutoGenerateRouteId;

    /// <summary>Selects the routes to retire at the rows given on the network layer (and zooms to them when asked).</summary>
    internal Task HighlightSelectedRoutes(List<int> indexes, bool zoomToRoutes)
    {
      // Indexes out of range, or any index while RoutesToRetire is null, are dropped; indexes 0
      // and 5 with two routes select only the first route's object id.
      var objectIds = indexes.Where(index => RoutesToRetire != null && index >= 0 && index < RoutesToRetire.Count)
        .Select(index => RoutesToRetire[index].ObjectId).ToList();
      // Without a network layer or an active map nothing is selected.
      if (SelectedNetworkLayer == null || MapUtilities.ActiveMap == null)
        return Task.CompletedTask;

      return QueuedTask.Run(async () =>
      {
        // A layer id that does not lead to a feature layer of the active map leaves the map
        // untouched.
        if (MapUtilities.ActiveMap.GetLayer(SelectedNetworkLayer.LayerId) is not FeatureLayer layer)
          return;
        // The old selection is cleared first, so an empty index list leaves nothing selected.
        layer.ClearSelection();
        if (objectIds.Count == 0)
          return;
        layer.Select(new QueryFilter { ObjectIDs = objectIds }, SelectionCombinationMethod.New);
        // Zooming happens only on request and only while a map view is active.
        if (zoomToRoutes && MapView.Active != null)
          await MapView.Active.ZoomToAsync(layer, objectIds);
      });
    }

    /// <summary>Runs the reassignment with the new routes' attribute values (none: the engine's defaults).</summary>
    protected async Task<bool> RunReassignAsync(List<ServiceContracts.IFieldValues> newRouteAttributes)
    {
      // Without a start date the edit takes effect today.
      DateTime effectiveDate = StartDate ?? DateTime.Today;
      // The method is matched by its display text against the resource string.
      bool transferToAnotherLine = ReassignMethod == ReassignRouteViewRes.Method_TransferToAnotherLine;
      bool done;
      if (IsStationSeriesNetwork(SelectedNetworkLayer))
      {
        // A null list gives empty arrays; each array below lists the routes in the same order.
        var routes = RoutesToRetire ?? new List<RetireRouteInfo>();
        // Measures go as invariant-culture text, so 12.5 is sent as "12.5" even where the user's
        // locale writes a decimal comma.
        string Text(double value) => value.ToString(CultureInfo.InvariantCulture);
        done = await ServiceMethods.ReassignStationSeriesRoutesAsync(SelectedNetworkLayer.LayerId, effectiveDate,
          routes.Select(route => route.RouteId).ToArray(), routes.Select(route => Text(route.FromMeasure)).ToArray(),
          routes.Select(route => Text(route.ToMeasure)).ToArray(), routes.Select(route => route.LineOrder).ToArray(),
          routes.Select(route => Text(route.MinMeasure)).ToArray(), routes.Select(route => Text(route.MaxMeasure)).ToArray(),
          SourceLineName, SourceLineOrder, TargetLineName, TargetLineOrder, SourceRouteId, SourceToRouteId, SourceFromM, SourceToM,
          ReassignWholeRoute, ReassignRouteId, ReassignRouteName, ReassignFromM, ReassignToM, RecalibrateSourceRouteDownstream,
          RecalibrateReassignRouteDownstream, newRouteAttributes?.ToArray() ?? new ServiceContracts.IFieldValues[0], TransferCalibrationPoints, transferToAnotherLine);
      }
      else
      {
        // Only the first attribute set is passed; a null or empty list sends null.
        done = await ServiceMethods.ReassignRouteAsync(SelectedNetworkLayer.LayerId, effectiveDate, SourceRouteId, SourceFromM, SourceToM,
          ReassignWholeRoute, ReassignRouteId, ReassignRouteName, ReassignFromM, ReassignToM, RecalibrateSourceRouteDownstream,
          RecalibrateReassignRouteDownstream, newRouteAttributes?.FirstOrDefault(), TransferCalibrationPoints);
      }
      return RouteEditNetworks.Report(this, done);
    }
  }
}
