using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The map views the active view changed from and to (either may be null).</summary>
  public sealed class ActiveMapViewChangedEventArgs : EventArgs
  {
    public ActiveMapViewChangedEventArgs(MapView incomingView, MapView outgoingView, bool refresh = true)
    {
      IncomingView = incomingView;
      OutgoingView = outgoingView;
      Refresh = refresh;
    }

    /// <summary>The view that became active, or null when no map view is active now.</summary>
    public MapView IncomingView { get; }

    /// <summary>The view that was active before, or null.</summary>
    public MapView OutgoingView { get; }

    /// <summary>Whether subscribers should refresh what they show for the incoming view.</summary>
    public bool Refresh { get; }
  }

  /// <summary>Raised when the active map view changes.</summary>
  public sealed class ActiveMapViewChangedEvent : CompositePresentationEvent<ActiveMapViewChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<ActiveMapViewChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ActiveMapViewChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<ActiveMapViewChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ActiveMapViewChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ActiveMapViewChangedEvent>().Unregister(token);
    }

    internal static void Publish(ActiveMapViewChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<ActiveMapViewChangedEvent>().Broadcast(args);
    }
  }
}
