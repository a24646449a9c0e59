using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using System;


namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Read-only after construction, so every subscriber sees the same project and cancel flag.
/// </summary>
internal sealed class D2MProcessingFinishedEventArgs : EventArgs
{
    public IDroneProject DroneProject { get; }
    /// <summary>
    /// True when the run ended by cancellation rather than completing; subscribers may need to skip
    /// follow-up work on true.
    /// </summary>
    public bool WasCancelled { get; }

    public D2MProcessingFinishedEventArgs(IDroneProject droneProject, bool wasCancelled)
    {
        DroneProject = droneProject;
        WasCancelled = wasCancelled;
    }
}

/// <summary>
/// Raised when processing ends, whether it finished or was cancelled; there is only the one Publish
/// overload.
/// </summary>
internal sealed class D2MProcessingFinishedEvent : CompositePresentationEvent<D2MProcessingFinishedEventArgs>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MProcessingFinishedEventArgs> action, bool keepSubscriberAlive = false)
    {
        // With keepSubscriberAlive false the subscription may lapse once the subscriber is
        // collected.
        return FrameworkApplication.EventAggregator.GetEvent<D2MProcessingFinishedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<D2MProcessingFinishedEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProcessingFinishedEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProcessingFinishedEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="droneProject">Drone project</param>
    /// <param name="wasCancelled">Whether processing was cancelled</param>
    public static void Publish(IDroneProject droneProject, bool wasCancelled)
    {
        // Builds new args from the project and the cancel flag on each call.
        FrameworkApplication.EventAggregator.GetEvent<D2MProcessingFinishedEvent>().Broadcast(new D2MProcessingFinishedEventArgs(droneProject, wasCancelled));
    }
}
