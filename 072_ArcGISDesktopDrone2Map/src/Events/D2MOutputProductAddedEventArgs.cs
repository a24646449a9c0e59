using System;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Carries the project and the output that was added to it, both passed by reference.
/// </summary>
internal sealed class D2MOutputProductAddedEventArgs : EventArgs
{
    public IDroneProject DroneProject { get; private set; }

    public IProjectOutput ProjectOutput { get; private set; }

    public D2MOutputProductAddedEventArgs(IDroneProject droneProject, IProjectOutput projectOutput)
    {
        DroneProject = droneProject;
        ProjectOutput = projectOutput;
    }
}

/// <summary>
/// Raised when a new output product appears in the project.
/// </summary>
internal sealed class D2MOutputProductAddedEvent : CompositePresentationEvent<D2MOutputProductAddedEventArgs>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MOutputProductAddedEventArgs> action, bool keepSubscriberAlive = false)
    {
        // Pass keepSubscriberAlive true when the action is a lambda nothing else holds.
        return FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductAddedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<D2MOutputProductAddedEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductAddedEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductAddedEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="args"></param>
    public static void Publish(D2MOutputProductAddedEventArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductAddedEvent>().Broadcast(args);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="droneProject">Drone project</param>
    /// <param name="projectOutput">Newly added product details</param>
    public static void Publish(IDroneProject droneProject, IProjectOutput projectOutput)
    {
        // Creates new args on each call; the output object itself is shared with subscribers.
        FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductAddedEvent>().Broadcast(new D2MOutputProductAddedEventArgs(droneProject, projectOutput));
    }
}
