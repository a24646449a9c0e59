using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The map view whose pane is closing.</summary>
  public sealed class ArcGISMapClosingEventArgs : EventArgs
  {
    public ArcGISMapClosingEventArgs(MapViewInternal mapView)
    {
      MapView = mapView;
    }

    public MapViewInternal MapView { get; }

    /// <summary>
    /// Set by a handler that wants the map kept: the handlers after it leave it alone. The pane raises the event once
    /// it has closed, so it closes all the same.
    /// </summary>
    public bool Cancel { get; set; }
  }

  /// <summary>Raised when a map pane is about to close, while its view still holds its map.</summary>
  public sealed class ArcGISMapClosingEvents : CompositePresentationEvent<ArcGISMapClosingEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<ArcGISMapClosingEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ArcGISMapClosingEvents>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<ArcGISMapClosingEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISMapClosingEvents>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISMapClosingEvents>().Unregister(token);
    }

    internal static void Publish(ArcGISMapClosingEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISMapClosingEvents>().Broadcast(args);
    }
  }
}
