using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Events
{
  public sealed partial class MapRemovingEvent
  {
    /// <summary>Ends the subscription that the token stands for.</summary>
    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<MapRemovingEvent>().Unregister(token);
  }
}
