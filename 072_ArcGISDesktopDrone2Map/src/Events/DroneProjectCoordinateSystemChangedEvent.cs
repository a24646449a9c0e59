/*
 * Tells listeners which drone project changed its coordinate system. Publish wraps the project in
 * DroneProjectEventArgs and broadcasts it on the event instance the aggregator keeps for this
 * type, which Subscribe and both Unsubscribe forms also reach.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Raised when a drone project's coordinate system changes.
/// </summary>
internal sealed class DroneProjectCoordinateSystemChangedEvent : CompositePresentationEvent<DroneProjectEventArgs>
{
    /// <summary>
    /// keepSubscriberAlive false, the default, leaves the subscriber's lifetime to its owner; keep
    /// the token or the action to unsubscribe.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<DroneProjectEventArgs> action, bool keepSubscriberAlive = false)
        => FrameworkApplication.EventAggregator.GetEvent<DroneProjectCoordinateSystemChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<DroneProjectEventArgs> action)
        => FrameworkApplication.EventAggregator.GetEvent<DroneProjectCoordinateSystemChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token)
        => FrameworkApplication.EventAggregator.GetEvent<DroneProjectCoordinateSystemChangedEvent>().Unregister(token);

    public static void Publish(IDroneProject droneProject)
        => FrameworkApplication.EventAggregator.GetEvent<DroneProjectCoordinateSystemChangedEvent>().Broadcast(new DroneProjectEventArgs(droneProject));
}
