/*
 * Defines the backstage-options event on the framework event aggregator, with static helpers that
 * look the event up through GetEvent to subscribe, unsubscribe and publish.
 */
using System;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;

public class BackStageOptionsEvent : CompositePresentationEvent<BackStageOptionsEventArgs>
{
    /// <summary>
    /// Returns a token that the token overload of Unsubscribe accepts.
    /// </summary>
    public static SubscriptionToken Subscribe(
        Action<BackStageOptionsEventArgs> action, bool keepSubscriberAlive = false) =>
        FrameworkApplication.EventAggregator.
          GetEvent<BackStageOptionsEvent>().Register(action, keepSubscriberAlive);

    /// <summary>
    /// Removes the subscription by delegate, so pass the same delegate instance that was
    /// registered.
    /// </summary>
    public static void Unsubscribe(Action<BackStageOptionsEventArgs> action) =>
      FrameworkApplication.EventAggregator.
        GetEvent<BackStageOptionsEvent>().Unregister(action);

    /// <summary>
    /// Unsubscribes from this event using the SubscriptionToken
    /// representing the subscription.
    /// </summary>
    /// <param name="token"></param>
    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.
        GetEvent<BackStageOptionsEvent>().Unregister(token);

    /// <summary>
    /// Publish an event.
    /// </summary>
    /// <param name="eargs"></param>
    internal static void Publish(BackStageOptionsEventArgs eargs) =>
        FrameworkApplication.EventAggregator.
          GetEvent<BackStageOptionsEvent>().Broadcast(eargs);
}
