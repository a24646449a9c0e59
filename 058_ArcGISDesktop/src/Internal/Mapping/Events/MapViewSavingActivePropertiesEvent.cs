using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>Occurs on the worker thread when a map view writes its active properties (its camera, its link chart's state) to its map before the map is saved.</summary>
  public sealed class MapViewSavingActiveProperties : CompositePresentationEvent<MapViewEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<MapViewEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<MapViewSavingActiveProperties>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<MapViewSavingActiveProperties>().Unregister(token);

    internal static void Publish(MapViewEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<MapViewSavingActiveProperties>().Broadcast(args);
  }
}
