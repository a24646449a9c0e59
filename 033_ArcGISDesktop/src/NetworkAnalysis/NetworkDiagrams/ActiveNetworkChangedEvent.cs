using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  /// <summary>
  /// Raised when the active network changes: the payload is the network layer or diagram layer
  /// that made it active, null when no network is active any more.
  /// </summary>
  internal sealed class ActiveNetworkChangedEvent : CompositePresentationEvent<Layer>
  {
    internal static void Publish(Layer layer)
      => FrameworkApplication.EventAggregator.GetEvent<ActiveNetworkChangedEvent>().Broadcast(layer);
  }
}
