using System;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Published after the application's settings are put back to their defaults, so the options pages
/// build their options again from the stored settings.
/// </summary>
internal sealed class Drone2MapSettingsResetToDefaultsEvent : CompositePresentationEvent<EventArgs>
{
    public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
    {
        return FrameworkApplication.EventAggregator.GetEvent<Drone2MapSettingsResetToDefaultsEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<EventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<Drone2MapSettingsResetToDefaultsEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<Drone2MapSettingsResetToDefaultsEvent>().Unregister(token);
    }

    public static void Publish()
    {
        FrameworkApplication.EventAggregator.GetEvent<Drone2MapSettingsResetToDefaultsEvent>().Broadcast(EventArgs.Empty);
    }
}
