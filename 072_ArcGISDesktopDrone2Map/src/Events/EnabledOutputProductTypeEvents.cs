/*
 * Two event pairs tell listeners that a drone project enabled or disabled a product type. Each
 * pair has an arguments class holding the project and its OutputProductInfo, and an event class
 * whose static members all go through the aggregator's single instance of that event type. Publish
 * builds the arguments and broadcasts them. Subscribe returns a token, and the token is the only
 * way these events offer to end a subscription.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// The product type that a project enabled.
/// </summary>
internal sealed class EnabledOutputProductTypeAddedEventArgs : EventArgs
{
    public IDroneProject DroneProject { get; private set; }

    public OutputProductInfo OutputInfo { get; private set; }

    /// <summary>
    /// Stores both values as given, with no null check.
    /// </summary>
    public EnabledOutputProductTypeAddedEventArgs(IDroneProject droneProject, OutputProductInfo outputInfo)
    {
        DroneProject = droneProject;
        OutputInfo = outputInfo;
    }
}

/// <summary>
/// Raised when a project enables a product type (the product options follow it).
/// </summary>
internal sealed class EnabledOutputProductTypeAddedEvent : CompositePresentationEvent<EnabledOutputProductTypeAddedEventArgs>
{
    public static SubscriptionToken Subscribe(Action<EnabledOutputProductTypeAddedEventArgs> action, bool keepSubscriberAlive = false)
        => FrameworkApplication.EventAggregator.GetEvent<EnabledOutputProductTypeAddedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(SubscriptionToken token)
        => FrameworkApplication.EventAggregator.GetEvent<EnabledOutputProductTypeAddedEvent>().Unregister(token);

    /// <summary>
    /// Broadcasts even when the project or the info is null; the arguments keep whatever was
    /// passed.
    /// </summary>
    public static void Publish(IDroneProject droneProject, OutputProductInfo outputInfo)
        => FrameworkApplication.EventAggregator.GetEvent<EnabledOutputProductTypeAddedEvent>().Broadcast(new EnabledOutputProductTypeAddedEventArgs(droneProject, outputInfo));
}

/// <summary>
/// The product type that a project no longer makes.
/// </summary>
internal sealed class EnabledOutputProductTypeRemovedEventArgs : EventArgs
{
    public IDroneProject DroneProject { get; private set; }

    public OutputProductInfo OutputInfo { get; private set; }

    public EnabledOutputProductTypeRemovedEventArgs(IDroneProject droneProject, OutputProductInfo outputInfo)
    {
        DroneProject = droneProject;
        OutputInfo = outputInfo;
    }
}

/// <summary>
/// Raised when a project disables a product type.
/// </summary>
internal sealed class EnabledOutputProductTypeRemovedEvent : CompositePresentationEvent<EnabledOutputProductTypeRemovedEventArgs>
{
    /// <summary>
    /// The added and removed events are separate types in the aggregator, so a handler of the added
    /// event never receives removals; a listener needs both subscriptions.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<EnabledOutputProductTypeRemovedEventArgs> action, bool keepSubscriberAlive = false)
        => FrameworkApplication.EventAggregator.GetEvent<EnabledOutputProductTypeRemovedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(SubscriptionToken token)
        => FrameworkApplication.EventAggregator.GetEvent<EnabledOutputProductTypeRemovedEvent>().Unregister(token);

    /// <summary>
    /// Mirrors the added event's Publish with the removed arguments, so listeners that track the
    /// enabled set handle both events alike.
    /// </summary>
    public static void Publish(IDroneProject droneProject, OutputProductInfo outputInfo)
        => FrameworkApplication.EventAggregator.GetEvent<EnabledOutputProductTypeRemovedEvent>().Broadcast(new EnabledOutputProductTypeRemovedEventArgs(droneProject, outputInfo));
}
