using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping.Events;

using System;
using System.Collections.Generic;

using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// D2M Project Image added event
/// </summary>
internal sealed class D2MProjectImagesAddedEvent : CompositePresentationEvent<D2MProjectImagesAddedEventArgs>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MProjectImagesAddedEventArgs> action, bool keepSubscriberAlive = false)
    {
        // The aggregator hands back the single shared event instance, so every caller registers on
        // the same channel.
        return FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesAddedEvent>()
          .Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<D2MProjectImagesAddedEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesAddedEvent>()
          .Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesAddedEvent>()
          .Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="args"></param>
    public static void Publish(D2MProjectImagesAddedEventArgs args)
    {
        // Broadcast delivers the args object to every subscriber as is; subscribers share that one
        // instance.
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesAddedEvent>()
          .Broadcast(args);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="droneProject">Drone Project</param>
    /// <param name="addedImages">Added images</param>
    public static void Publish(IDroneProject droneProject, IList<ProjectImageInfo> addedImages)
    {
        // The image list is passed by reference, so later edits to it by the publisher are visible
        // to subscribers.
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesAddedEvent>()
          .Broadcast(new D2MProjectImagesAddedEventArgs(droneProject, addedImages));
    }
}
