/*
 * Static wrappers send subscribe, unsubscribe and publish calls for camera override changes
 * through the framework's event aggregator, so callers never fetch the event instance themselves.
 * Each publish wraps the project in a new DroneProjectEventArgs.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Raised when a drone project's camera overrides change.
/// </summary>
internal sealed class ProjectCameraOverrideUpdatedEvent : CompositePresentationEvent<DroneProjectEventArgs>
{
    /// <summary>
    /// Keep the returned token; the token overload of Unsubscribe takes it to remove this
    /// subscription later.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<DroneProjectEventArgs> action, bool keepSubscriberAlive = false)
        => FrameworkApplication.EventAggregator.GetEvent<ProjectCameraOverrideUpdatedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<DroneProjectEventArgs> action)
        => FrameworkApplication.EventAggregator.GetEvent<ProjectCameraOverrideUpdatedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token)
        => FrameworkApplication.EventAggregator.GetEvent<ProjectCameraOverrideUpdatedEvent>().Unregister(token);

    public static void Publish(IDroneProject droneProject)
        => FrameworkApplication.EventAggregator.GetEvent<ProjectCameraOverrideUpdatedEvent>().Broadcast(new DroneProjectEventArgs(droneProject));
}
