/*
 * Carries the options that the general options page reported as changed to every subscriber.
 * Publish wraps the list in the event arguments and broadcasts it on the aggregator's instance of
 * this event, and the token Subscribe returns is the only way to end a subscription.
 */
using System;
using System.Collections.Generic;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.PropertyPages;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Published after the general options page saved the application's settings, with the reported
/// options that changed.
/// </summary>
internal sealed class Drone2MapGeneralSettingsUpdatedEvent : CompositePresentationEvent<Drone2MapGeneralSettingsUpdatedEventArgs>
{
    public static SubscriptionToken Subscribe(Action<Drone2MapGeneralSettingsUpdatedEventArgs> action, bool keepSubscriberAlive = false)
    {
        return FrameworkApplication.EventAggregator.GetEvent<Drone2MapGeneralSettingsUpdatedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<Drone2MapGeneralSettingsUpdatedEvent>().Unregister(token);
    }

    public static void Publish(List<D2MOptionsEnum> updatedOptions)
    {
        FrameworkApplication.EventAggregator.GetEvent<Drone2MapGeneralSettingsUpdatedEvent>().Broadcast(new Drone2MapGeneralSettingsUpdatedEventArgs(updatedOptions));
    }
}

internal sealed class Drone2MapGeneralSettingsUpdatedEventArgs : EventArgs
{
    public IReadOnlyList<D2MOptionsEnum> UpdatedOptions { get; }

    /// <summary>
    /// Keeps the caller's list itself rather than a copy, so later changes to that list show
    /// through UpdatedOptions; a null list gives a null UpdatedOptions.
    /// </summary>
    public Drone2MapGeneralSettingsUpdatedEventArgs(List<D2MOptionsEnum> updatedOptions)
    {
        UpdatedOptions = updatedOptions;
    }
}
