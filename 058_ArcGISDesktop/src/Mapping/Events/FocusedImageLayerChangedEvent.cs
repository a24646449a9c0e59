using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The image layer that became the focused image, or the one that stopped being it (the other is null).</summary>
  public sealed class FocusedImageLayerChangedEventArgs : EventArgs
  {
    public FocusedImageLayerChangedEventArgs(Layer incomingLayer, Layer outgoingLayer)
    {
      IncomingLayer = incomingLayer;
      OutgoingLayer = outgoingLayer;
    }

    /// <summary>The layer now focused, or null when focus was cleared.</summary>
    public Layer IncomingLayer { get; }

    /// <summary>The layer that lost focus, or null.</summary>
    public Layer OutgoingLayer { get; }
  }

  /// <summary>Raised when a raster layer is set as, or cleared from being, its map's focused image.</summary>
  public sealed class FocusedImageLayerChangedEvent : CompositePresentationEvent<FocusedImageLayerChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<FocusedImageLayerChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<FocusedImageLayerChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<FocusedImageLayerChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<FocusedImageLayerChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<FocusedImageLayerChangedEvent>().Unregister(token);
    }

    internal static void Publish(FocusedImageLayerChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<FocusedImageLayerChangedEvent>().Broadcast(args);
    }
  }
}
