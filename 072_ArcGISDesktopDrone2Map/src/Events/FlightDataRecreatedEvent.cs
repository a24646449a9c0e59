using System;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Uses the project itself as the payload, with no separate args type, so subscribers get an
/// IDroneProject.
/// </summary>
internal sealed class FlightDataRecreatedEvent : CompositePresentationEvent<IDroneProject>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<IDroneProject> action, bool keepSubscriberAlive = false)
    {
        // Pass keepSubscriberAlive true when nothing else holds the action.
        return FrameworkApplication.EventAggregator.GetEvent<FlightDataRecreatedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<IDroneProject> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<FlightDataRecreatedEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<FlightDataRecreatedEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="project">drone project</param>
    public static void Publish(IDroneProject project)
    {
        // Broadcasts the project instance directly to every subscriber.
        FrameworkApplication.EventAggregator.GetEvent<FlightDataRecreatedEvent>().Broadcast(project);
    }
}
