/*
 * Collects what a route extension needs and sends it to the service. Init takes the network, the
 * route id and the centerlines chosen on the active map. The user then gives the measure range,
 * the date, which end to extend and whether to recalibrate downstream. ValidateRunnable checks all
 * of these, and ExecuteAsync passes them on and reports the result.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>Extends a route over the chosen centerlines at its start or its end, as of a date.</summary>
  internal class ExtendRouteViewModel : BaseRouteEditViewModel
  {
    private string _routeId;
    private double? _fromMeasure;
    private double? _toMeasure;
    private DateTime? _effectiveDate;
    private bool _isExtendAtBegin;
    private bool _recalibrateDownstream;

    public string RouteId { get => _routeId; set => SetProperty(ref _routeId, value, () => RouteId); }
    /// <summary>The chosen centerlines, in route order.</summary>
    public ObservableCollection<long> CenterlineIds { get; } = new ObservableCollection<long>();
    /// <summary>Those of the chosen centerlines whose direction is flipped for the route.</summary>
    public ObservableCollection<long> FlippedCenterlineIds { get; } = new ObservableCollection<long>();
    /// <summary>
    /// Null until entered; both ends of the range are required.
    /// </summary>
    public double? FromMeasure { get => _fromMeasure; set => SetProperty(ref _fromMeasure, value, () => FromMeasure); }
    public double? ToMeasure { get => _toMeasure; set => SetProperty(ref _toMeasure, value, () => ToMeasure); }
    public DateTime? EffectiveDate { get => _effectiveDate; set => SetProperty(ref _effectiveDate, value, () => EffectiveDate); }
    public bool IsExtendAtBegin { get => _isExtendAtBegin; set => SetProperty(ref _isExtendAtBegin, value, () => IsExtendAtBegin); }
    public bool RecalibrateDownstream { get => _recalibrateDownstream; set => SetProperty(ref _recalibrateDownstream, value, () => RecalibrateDownstream); }

    public override void Init()
    {
      // Fill sets up the networks and returns the route id to extend.
      RouteId = RouteEditNetworks.Fill(this, LocationReferencingModule.LocationReferencing.LRExtension);
      // Centerlines are added in the order the extension gives them; FlippedCenterlineIds is not
      // filled here.
      foreach (long centerlineId in LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapChosenCenterlines)
        CenterlineIds.Add(centerlineId);
    }

    public override bool ValidateRunnable()
    {
      // The range may be a single value: 5 to 5 passes, while 6 to 5 does not.
      return SelectedNetworkLayer != null && !string.IsNullOrWhiteSpace(RouteId) && CenterlineIds.Count > 0 && EffectiveDate.HasValue
        && FromMeasure.HasValue && ToMeasure.HasValue && FromMeasure.Value <= ToMeasure.Value;
    }

    public override async Task<bool> ExecuteAsync()
    {
      // The .Value reads rely on ValidateRunnable having returned true first; with an empty
      // measure or date they would throw InvalidOperationException.
      bool done = await ServiceMethods.ExtendRouteAsync(SelectedNetworkLayer.LayerId, CenterlineIds.ToArray(), FlippedCenterlineIds.ToArray(), RouteId,
        FromMeasure.Value, ToMeasure.Value, RecalibrateDownstream, EffectiveDate.Value, IsExtendAtBegin);
      return RouteEditNetworks.Report(this, done);
    }
  }
}
