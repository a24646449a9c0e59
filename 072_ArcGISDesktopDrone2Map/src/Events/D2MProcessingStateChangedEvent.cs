using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;


namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Carries only whether processing is running; the project is not included.
/// </summary>
internal sealed class D2MProcessingStateChangedEventArgs : EventArgs
{
    /// <summary>
    /// True when processing starts and false when it stops, so one subscriber can handle both
    /// transitions.
    /// </summary>
    public bool IsProcessing { get; private set; }

    public D2MProcessingStateChangedEventArgs(bool isProcessing)
    {
        this.IsProcessing = isProcessing;
    }
}

/// <summary>
/// Raised on each change of the running state; this is separate from the finished event, which
/// carries the project.
/// </summary>
internal sealed class D2MProcessingStateChangedEvent : CompositePresentationEvent<D2MProcessingStateChangedEventArgs>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MProcessingStateChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
        // Pass keepSubscriberAlive true when nothing else holds the action.
        return FrameworkApplication.EventAggregator.GetEvent<D2MProcessingStateChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<D2MProcessingStateChangedEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProcessingStateChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProcessingStateChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="args"></param>
    public static void Publish(D2MProcessingStateChangedEventArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProcessingStateChangedEvent>().Broadcast(args);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="isProcessing">Whether processing is running</param>
    public static void Publish(bool isProcessing)
    {
        // Wraps the flag in fresh args for each broadcast.
        FrameworkApplication.EventAggregator.GetEvent<D2MProcessingStateChangedEvent>().Broadcast(new D2MProcessingStateChangedEventArgs(isProcessing));
    }
}
