/*
 * Holds two events, one for videos added to a map and one for videos removed, that share
 * StandaloneVideoEventArgs, so one handler method fits both. Each class reaches its single
 * instance through the framework aggregator's GetEvent on every call. Subscribe returns the token
 * from Register, either Unsubscribe overload withdraws a subscription, and Publish is internal, so
 * only this assembly raises them.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>Raised when standalone videos are added to a map.</summary>
  public sealed class StandaloneVideosAddedEvent : CompositePresentationEvent<StandaloneVideoEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive goes unchanged to Register, and the returned token is what
    /// Unsubscribe(SubscriptionToken) accepts.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<StandaloneVideoEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneVideosAddedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<StandaloneVideoEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneVideosAddedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneVideosAddedEvent>().Unregister(token);

    /// <summary>
    /// Subscribers receive the args object as given.
    /// </summary>
    internal static void Publish(StandaloneVideoEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneVideosAddedEvent>().Broadcast(args);
  }

  /// <summary>Raised when standalone videos are removed from a map.</summary>
  public sealed class StandaloneVideosRemovedEvent : CompositePresentationEvent<StandaloneVideoEventArgs>
  {
    /// <summary>
    /// Same shape as the added event, but it registers on its own event, so an added-handler never
    /// sees removals.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<StandaloneVideoEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneVideosRemovedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<StandaloneVideoEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneVideosRemovedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneVideosRemovedEvent>().Unregister(token);

    /// <summary>
    /// Raises the removal event with the same argument type the added event uses.
    /// </summary>
    internal static void Publish(StandaloneVideoEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<StandaloneVideosRemovedEvent>().Broadcast(args);
  }
}
