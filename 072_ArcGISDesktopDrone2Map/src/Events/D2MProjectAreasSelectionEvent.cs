using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Framework;
using log4net;
using System;
using System.Collections.Generic;



namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Carries the selected project areas; the list is stored as given, without copy or null check.
/// </summary>
internal sealed class D2MProjectAreasSelectionEventArgs : EventArgs
{
    public IReadOnlyList<DroneProjectDetails> ProjectAreas { get; private set; }

    public D2MProjectAreasSelectionEventArgs(IReadOnlyList<DroneProjectDetails> selection)
    {
        ProjectAreas = selection;
    }
}

/// <summary>
/// Raised when project areas are selected; it shares one aggregator instance with all other
/// callers.
/// </summary>
internal sealed class D2MProjectAreasSelectionEvent : CompositePresentationEvent<D2MProjectAreasSelectionEventArgs>
{

    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MProjectAreasSelectionEventArgs> action, bool keepSubscriberAlive = false)
    {
        // Pass keepSubscriberAlive true when the action is a lambda nothing else holds.
        return FrameworkApplication.EventAggregator.GetEvent<D2MProjectAreasSelectionEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<D2MProjectAreasSelectionEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectAreasSelectionEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectAreasSelectionEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="args"></param>
    public static void Publish(D2MProjectAreasSelectionEventArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectAreasSelectionEvent>().Broadcast(args);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="selection">Selected project areas/details</param>
    public static void Publish(IReadOnlyList<DroneProjectDetails> selection)
    {
        // The selection list reaches subscribers by reference, so the publisher should not change
        // it afterwards.
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectAreasSelectionEvent>().Broadcast(new D2MProjectAreasSelectionEventArgs(selection));
    }
}
