/*
 * Tells listeners, through the event aggregator, which drone project changed whether it runs its
 * initial step again. Publish wraps the project in DroneProjectEventArgs and broadcasts it on the
 * event instance that GetEvent gives for this type.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Raised when it changes whether a drone project runs its initial processing step again.
/// </summary>
internal sealed class D2MProjectInitialStepStateChangedEvent : CompositePresentationEvent<DroneProjectEventArgs>
{
    public static SubscriptionToken Subscribe(Action<DroneProjectEventArgs> action, bool keepSubscriberAlive = false)
        => FrameworkApplication.EventAggregator.GetEvent<D2MProjectInitialStepStateChangedEvent>().Register(action, keepSubscriberAlive);

    /// <summary>
    /// Removes a subscription either by the action that was registered or by the token Subscribe
    /// returned, on the same event instance that Publish broadcasts on.
    /// </summary>
    public static void Unsubscribe(Action<DroneProjectEventArgs> action)
        => FrameworkApplication.EventAggregator.GetEvent<D2MProjectInitialStepStateChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token)
        => FrameworkApplication.EventAggregator.GetEvent<D2MProjectInitialStepStateChangedEvent>().Unregister(token);

    public static void Publish(IDroneProject droneProject)
        => FrameworkApplication.EventAggregator.GetEvent<D2MProjectInitialStepStateChangedEvent>().Broadcast(new DroneProjectEventArgs(droneProject));
}
