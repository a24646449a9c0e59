using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using log4net;
using System;
using System.Collections.Generic;


namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Carries the project and the images whose status changed; both are held as passed, with no copy
/// or null check.
/// </summary>
internal sealed class D2MProjectImagesStausChangedEventArgs : EventArgs
{
    public IDroneProject DroneProject { get; private set; }

    /// <summary>
    /// Kept as the enumerable the publisher passed, so a lazy sequence is evaluated again by each
    /// subscriber that walks it.
    /// </summary>
    public IEnumerable<IImageInfo> UpdatedImages { get; private set; }

    public D2MProjectImagesStausChangedEventArgs(IDroneProject droneProject, IEnumerable<IImageInfo> updatedImages)
    {
        this.DroneProject = droneProject;
        this.UpdatedImages = updatedImages;
    }
}

/// <summary>
/// Each static helper fetches the one shared instance from the application event aggregator, so all
/// publishers and subscribers meet on the same event.
/// </summary>
internal sealed class D2MProjectImagesStausChangedEvent : CompositePresentationEvent<D2MProjectImagesStausChangedEventArgs>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MProjectImagesStausChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
        // With keepSubscriberAlive false the aggregator may drop the subscription once the
        // subscriber is collected; pass true for lambdas nothing else holds.
        return FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesStausChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<D2MProjectImagesStausChangedEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesStausChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesStausChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="args"></param>
    public static void Publish(D2MProjectImagesStausChangedEventArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesStausChangedEvent>().Broadcast(args);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="droneProject">Drone Project</param>
    /// <param name="updatedImages">Updated images</param>
    public static void Publish(IDroneProject droneProject, IEnumerable<IImageInfo> updatedImages)
    {
        // Convenience overload that wraps the project and images in new args before broadcasting.
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesStausChangedEvent>().Broadcast(new D2MProjectImagesStausChangedEventArgs(droneProject, updatedImages));
    }
}
