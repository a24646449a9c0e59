using System.Linq;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>The network classes that the module's passages name by class id.</summary>
  internal static class NetworkLayerHelper
  {
    /// <summary>
    /// The class id of the subnetwork controllers' class: the device class of the active map's
    /// utility network (subnetwork controllers are device features); -1 without one. Read on the
    /// worker thread.
    /// </summary>
    internal static int FACILITY_CONTROLLER_CLASS_ID
    {
      get
      {
        var map = NetworkAnalysisFacilityModule.MappingInternal?.ActiveMapView?.Map;
        var unLayer = map == null ? null : NetworkAnalysisFacilityModule.Singleton.GetUNLayer(map) ?? NetworkAnalysisFacilityModule.FindUtilityNetworkLayer(map);
        if (unLayer == null)
          return -1;
        using (var network = unLayer.GetUtilityNetwork())
          return network?.GetDefinition().GetNetworkSources().FirstOrDefault(source => source.UsageType == SourceUsageType.Device)?.ID ?? -1;
      }
    }
  }
}
