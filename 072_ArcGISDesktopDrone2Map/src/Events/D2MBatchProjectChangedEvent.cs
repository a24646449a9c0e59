using System;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.BatchProject;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Carries both the desktop Project and the batch project; the two are stored independently and
/// either may be null.
/// </summary>
internal sealed class D2MBatchProjectChangedEventArgs : EventArgs
{
    public Core.Project Project { get; private set; }
    public IDroneBatchProject DroneBatchProject { get; private set; }

    public D2MBatchProjectChangedEventArgs(Core.Project proProject, IDroneBatchProject batchProject)
    {
        this.Project = proProject;
        this.DroneBatchProject = batchProject;
    }
}

/// <summary>
/// Raised after the batch project has changed; the changing event carries the same pair of values.
/// </summary>
internal sealed class D2MBatchProjectChangedEvent : CompositePresentationEvent<D2MBatchProjectChangedEventArgs>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MBatchProjectChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
        // With keepSubscriberAlive false the subscription may be dropped once the subscriber is
        // collected.
        return FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<D2MBatchProjectChangedEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="args"></param>
    public static void Publish(D2MBatchProjectChangedEventArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectChangedEvent>().Broadcast(args);
    }
    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="project">Project</param>
    /// <param name="droneBatchProject">Drone Batchproject</param>
    public static void Publish(Core.Project project, IDroneBatchProject droneBatchProject)
    {
        // Builds new args from the desktop project and the batch project.
        FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectChangedEvent>().Broadcast(new D2MBatchProjectChangedEventArgs(project, droneBatchProject));
    }
}
