/*
 * Splits one line event in two at a measure on its route. ValidateRunnable requires every value
 * but ToDate. ExecuteAsync passes the values to the service and counts exactly two returned event
 * ids as success.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>Splits a line event in two at a measure of its route, as of the dates.</summary>
  internal class SplitEventViewModel : BaseRouteEditViewModel
  {
    private int? _eventLayerId;
    private long? _eventOid;
    private string _routeId;
    private double? _measure;
    private DateTime? _fromDate;
    private DateTime? _toDate;

    public int? EventLayerId { get => _eventLayerId; set => SetProperty(ref _eventLayerId, value, () => EventLayerId); }
    public long? EventOid { get => _eventOid; set => SetProperty(ref _eventOid, value, () => EventOid); }
    public string RouteId { get => _routeId; set => SetProperty(ref _routeId, value, () => RouteId); }
    public double? Measure { get => _measure; set => SetProperty(ref _measure, value, () => Measure); }
    public DateTime? FromDate { get => _fromDate; set => SetProperty(ref _fromDate, value, () => FromDate); }
    public DateTime? ToDate { get => _toDate; set => SetProperty(ref _toDate, value, () => ToDate); }

    public override bool ValidateRunnable()
    {
      // ToDate is left out here because ExecuteAsync sends DateTime.MaxValue in its place when it
      // is empty.
      return EventLayerId.HasValue && EventOid.HasValue && !string.IsNullOrWhiteSpace(RouteId) && Measure.HasValue && FromDate.HasValue;
    }

    public override async Task<bool> ExecuteAsync()
    {
      long[] events = await ServiceMethods.SplitEventAsync(EventLayerId.Value, EventOid.Value, RouteId, Measure.Value, FromDate.Value,
        ToDate ?? DateTime.MaxValue, new FieldValues(), new FieldValues());
      // A null result, no ids, one id or more than two ids all count as failure.
      return RouteEditNetworks.Report(this, events != null && events.Length == 2);
    }
  }
}
