/*
 * Signals that a map pane's view was resized. The argument type carries no data, so subscribers
 * learn only that a resize happened. Subscribe, Unsubscribe and the internal Publish all reach the
 * one event instance that the application's event aggregator returns for this type.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>A map pane's view was resized.</summary>
  public sealed class MapPaneSizeChangedEventArgs : EventArgs
  {
  }

  /// <summary>Raised as a map pane's view is resized.</summary>
  public sealed class MapPaneSizeChangedEvent : CompositePresentationEvent<MapPaneSizeChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<MapPaneSizeChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<MapPaneSizeChangedEvent>().Register(action, keepSubscriberAlive);

    /// <summary>
    /// This class has only the delegate overload, so the token that Subscribe returns can't end a
    /// subscription here; keep the delegate in order to unsubscribe.
    /// </summary>
    public static void Unsubscribe(Action<MapPaneSizeChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<MapPaneSizeChangedEvent>().Unregister(action);

    internal static void Publish(MapPaneSizeChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<MapPaneSizeChangedEvent>().Broadcast(args);
  }
}
