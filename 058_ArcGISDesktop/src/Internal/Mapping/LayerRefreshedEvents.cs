/*
 * Two application-wide events each carry a LayerEventArgs that names one layer. Each event class
 * reaches its own single instance through the framework's event aggregator. Subscribers register
 * through Subscribe and keep the returned token, or the delegate, to unregister later. Only code
 * in this assembly can raise an event, through the internal Publish. The two classes have the same
 * four methods and differ only in the event type they look up.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The layer an internal layer event is about.</summary>
  public sealed class LayerEventArgs : EventArgs
  {
    public LayerEventArgs(Layer layer)
    {
      Layer = layer;
    }

    public Layer Layer { get; }
  }

  /// <summary>Raised when the time slider refreshes a layer at its refresh rate.</summary>
  public sealed class LayerRefreshedEvent : CompositePresentationEvent<LayerEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive is handed to the aggregator unchanged. The returned token is what
    /// Unsubscribe(SubscriptionToken) takes, and the action itself is what the other overload
    /// takes.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LayerEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayerRefreshedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayerEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerRefreshedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerRefreshedEvent>().Unregister(token);
    }

    /// <summary>
    /// Internal, so only this assembly broadcasts the event; the aggregator then runs the
    /// registered actions with these same args.
    /// </summary>
    internal static void Publish(LayerEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerRefreshedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when a simulation layer has stored its simulation properties in its definition.</summary>
  public sealed class SimulationLayerStorageUpdateEvent : CompositePresentationEvent<LayerEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<LayerEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SimulationLayerStorageUpdateEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayerEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SimulationLayerStorageUpdateEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<SimulationLayerStorageUpdateEvent>().Unregister(token);
    }

    internal static void Publish(LayerEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<SimulationLayerStorageUpdateEvent>().Broadcast(args);
    }
  }
}
