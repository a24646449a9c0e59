using System;
using System.Collections.Specialized;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The map whose elevation surfaces were added, removed or moved, with the change of its surface list.</summary>
  internal sealed class ElevationSurfaceLayerCollectionChangedEventArgs : EventArgs
  {
    internal ElevationSurfaceLayerCollectionChangedEventArgs(string mapURI, object sender, NotifyCollectionChangedEventArgs args)
    {
      MapURI = mapURI;
      Sender = sender;
      Args = args;
    }

    /// <summary>The URI of the map whose surface list changed.</summary>
    internal string MapURI { get; }

    /// <summary>The surface list that changed.</summary>
    internal object Sender { get; }

    /// <summary>The change of the surface list.</summary>
    internal NotifyCollectionChangedEventArgs Args { get; }
  }

  /// <summary>Raised when a map's list of elevation surfaces changes.</summary>
  internal sealed class ElevationSurfaceLayerCollectionChangedEvent : CompositePresentationEvent<ElevationSurfaceLayerCollectionChangedEventArgs>
  {
    internal static SubscriptionToken Subscribe(Action<ElevationSurfaceLayerCollectionChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ElevationSurfaceLayerCollectionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    internal static void Unsubscribe(Action<ElevationSurfaceLayerCollectionChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElevationSurfaceLayerCollectionChangedEvent>().Unregister(action);
    }

    internal static void Publish(ElevationSurfaceLayerCollectionChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElevationSurfaceLayerCollectionChangedEvent>().Broadcast(args);
    }
  }
}
