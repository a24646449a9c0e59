/*
 * Reverses a route's measure direction through the location referencing service as of
 * EffectiveDate. Init picks the network layer and prefills RouteId from the route chosen on the
 * map, and only a passing ValidateRunnable makes reading EffectiveDate.Value in ExecuteAsync
 * sound.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>Reverses the direction of a route's measures as of a date.</summary>
  internal class ReverseRouteViewModel : BaseRouteEditViewModel
  {
    private string _routeId;
    private DateTime? _effectiveDate;

    public string RouteId { get => _routeId; set => SetProperty(ref _routeId, value, () => RouteId); }
    public DateTime? EffectiveDate { get => _effectiveDate; set => SetProperty(ref _effectiveDate, value, () => EffectiveDate); }

    public override void Init()
    {
      RouteId = RouteEditNetworks.Fill(this, LocationReferencingModule.LocationReferencing.LRExtension);
    }

    public override bool ValidateRunnable()
    {
      return SelectedNetworkLayer != null && !string.IsNullOrWhiteSpace(RouteId) && EffectiveDate.HasValue;
    }

    public override async Task<bool> ExecuteAsync()
    {
      // Success or failure shows as the parent's validation message, and the same flag is
      // returned.
      bool done = await ServiceMethods.ReverseRouteAsync(SelectedNetworkLayer.LayerId, EffectiveDate.Value, RouteId);
      return RouteEditNetworks.Report(this, done);
    }
  }
}
