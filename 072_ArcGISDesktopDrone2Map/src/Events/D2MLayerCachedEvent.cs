using System;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Pairs a map layer with the project output it shows, so subscribers can match the layer back to
/// its product.
/// </summary>
internal sealed class D2MLayerCachedEventArgs : EventArgs
{
    public Layer Layer { get; private set; }

    public IProjectOutput ProjectOutput { get; private set; }

    public D2MLayerCachedEventArgs(Layer layer, IProjectOutput projectOutput)
    {
        Layer = layer;
        ProjectOutput = projectOutput;
    }
}

/// <summary>
/// Raised when a layer for a project output has been cached.
/// </summary>
internal sealed class D2MLayerCachedEvent : CompositePresentationEvent<D2MLayerCachedEventArgs>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MLayerCachedEventArgs> action, bool keepSubscriberAlive = false)
    {
        // With keepSubscriberAlive false the subscription may lapse once the subscriber is
        // collected.
        return FrameworkApplication.EventAggregator.GetEvent<D2MLayerCachedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<D2MLayerCachedEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MLayerCachedEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MLayerCachedEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="args"></param>
    public static void Publish(D2MLayerCachedEventArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MLayerCachedEvent>().Broadcast(args);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="layer">Layer</param>
    public static void Publish(Layer layer, IProjectOutput projectOutput)
    {
        // Both the layer and the output are passed by reference into the new args.
        FrameworkApplication.EventAggregator.GetEvent<D2MLayerCachedEvent>().Broadcast(new D2MLayerCachedEventArgs(layer, projectOutput));
    }
}
