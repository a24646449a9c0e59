/*
 * Retires all or part of a route through the location referencing service as of RetireDate. Init
 * fills the network layers and prefills RouteId from the route chosen on the map. ExecuteAsync
 * assumes ValidateRunnable has passed and reports the outcome through RouteEditNetworks.Report.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Retires a route as of a date: between the two measures, or the whole route when no measure is given.
  /// </summary>
  internal class RetireRouteViewModel : BaseRouteEditViewModel
  {
    private string _routeId;
    private double? _fromMeasure;
    private double? _toMeasure;
    private DateTime? _retireDate;
    private bool _recalibrateDownstream;

    public string RouteId { get => _routeId; set => SetProperty(ref _routeId, value, () => RouteId); }
    public double? FromMeasure { get => _fromMeasure; set => SetProperty(ref _fromMeasure, value, () => FromMeasure); }
    public double? ToMeasure { get => _toMeasure; set => SetProperty(ref _toMeasure, value, () => ToMeasure); }
    public DateTime? RetireDate { get => _retireDate; set => SetProperty(ref _retireDate, value, () => RetireDate); }
    public bool RecalibrateDownstream { get => _recalibrateDownstream; set => SetProperty(ref _recalibrateDownstream, value, () => RecalibrateDownstream); }

    public override void Init()
    {
      RouteId = RouteEditNetworks.Fill(this, LocationReferencingModule.LocationReferencing.LRExtension);
    }

    /// <summary>
    /// The measures come as a pair or not at all, and the from measure may equal but not exceed the
    /// to measure: 2 and 5 passes, 5 and 2 fails, and 2 with no to measure fails.
    /// </summary>
    public override bool ValidateRunnable()
    {
      return SelectedNetworkLayer != null && !string.IsNullOrWhiteSpace(RouteId) && RetireDate.HasValue
        && FromMeasure.HasValue == ToMeasure.HasValue && (!FromMeasure.HasValue || FromMeasure.Value <= ToMeasure.Value);
    }

    public override async Task<bool> ExecuteAsync()
    {
      // With no measures the whole route is retired and both measures are sent as NaN, since
      // validation leaves no case where only one is set.
      bool wholeRoute = !FromMeasure.HasValue;
      bool done = await ServiceMethods.RetireRouteAsync(SelectedNetworkLayer.LayerId, RouteId, RetireDate.Value,
        FromMeasure ?? double.NaN, ToMeasure ?? double.NaN, wholeRoute, RecalibrateDownstream);
      return RouteEditNetworks.Report(this, done);
    }
  }
}
