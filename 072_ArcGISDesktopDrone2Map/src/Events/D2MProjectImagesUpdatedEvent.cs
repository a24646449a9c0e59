using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using log4net;
using System;
using System.Collections.Generic;


namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Carries the project and the images whose data was updated; fields are set only here and not
/// checked for null.
/// </summary>
internal sealed class D2MProjectImagesUpdatedEventArgs : EventArgs
{
    public IDroneProject DroneProject { get; private set; }

    /// <summary>
    /// Held by reference as an IList, so any subscriber can change the list every other subscriber
    /// sees.
    /// </summary>
    public IList<ProjectImageInfo> UpdatedImages { get; private set; }

    public D2MProjectImagesUpdatedEventArgs(IDroneProject droneProject, IList<ProjectImageInfo> updatedImages)
    {
        this.DroneProject = droneProject;
        this.UpdatedImages = updatedImages;
    }
}

internal sealed class D2MProjectImagesUpdatedEvent : CompositePresentationEvent<D2MProjectImagesUpdatedEventArgs>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MProjectImagesUpdatedEventArgs> action, bool keepSubscriberAlive = false)
    {
        // Pass keepSubscriberAlive true when nothing else holds the action, or the subscription
        // may lapse with it.
        return FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesUpdatedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<D2MProjectImagesUpdatedEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesUpdatedEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesUpdatedEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="args"></param>
    public static void Publish(D2MProjectImagesUpdatedEventArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesUpdatedEvent>().Broadcast(args);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="droneProject">Drone Project</param>
    /// <param name="updatedImages">Updated images</param>
    public static void Publish(IDroneProject droneProject, IList<ProjectImageInfo> updatedImages)
    {
        // Wraps the arguments in fresh args; the list itself is not copied.
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesUpdatedEvent>().Broadcast(new D2MProjectImagesUpdatedEventArgs(droneProject, updatedImages));
    }
}
