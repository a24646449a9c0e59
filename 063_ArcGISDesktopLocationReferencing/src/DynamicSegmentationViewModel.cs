/*
 * Gathers the routes and event layers for a dynamic segmentation query. Init takes the network and
 * the routes' text from the extension and lists every event table layer of the active map.
 * ValidateRunnable needs a network, at least one route id and at least one event layer.
 * ExecuteAsync sends the network, ids and layer ids to the service and counts a non-zero table
 * handle as success.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Dynamic segmentation: the attribute set of the chosen routes, read from the chosen event
  /// layers of the network.
  /// </summary>
  internal class DynamicSegmentationViewModel : BaseRouteEditViewModel
  {
    private string _routeIdsText;

    /// <summary>The routes, their ids separated by commas.</summary>
    public string RouteIdsText { get => _routeIdsText; set => SetProperty(ref _routeIdsText, value, () => RouteIdsText); }
    public ObservableCollection<LrsLayerInfo> EventLayers { get; } = new ObservableCollection<LrsLayerInfo>();

    /// <summary>
    /// Splits on commas, trims each id and drops the empty ones: " a, ,b " gives ["a", "b"], and
    /// null text gives an empty array.
    /// </summary>
    internal string[] RouteIds => (RouteIdsText ?? "").Split(',').Select(id => id.Trim()).Where(id => id.Length > 0).ToArray();

    public override void Init()
    {
      // Fill sets up the networks and returns the text placed in the route box.
      RouteIdsText = RouteEditNetworks.Fill(this, LocationReferencingModule.LocationReferencing.LRExtension);
      foreach (var info in LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapLrsLayerInfos
        .Where(info => info.LrsEntityType == LrsEntityType.eventTable))
        EventLayers.Add(info);
    }

    public override bool ValidateRunnable()
    {
      return SelectedNetworkLayer != null && RouteIds.Length > 0 && EventLayers.Count > 0;
    }

    public override async Task<bool> ExecuteAsync()
    {
      // Only whether the handle is non-zero is reported; the handle itself is not kept.
      IntPtr table = await ServiceMethods.QueryAttributeSetAsync(SelectedNetworkLayer.LayerId, RouteIds, EventLayers.Select(info => info.LayerId).ToArray());
      return RouteEditNetworks.Report(this, table != IntPtr.Zero);
    }
  }
}
