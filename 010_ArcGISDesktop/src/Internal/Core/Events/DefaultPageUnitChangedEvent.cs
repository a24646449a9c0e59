/*
 * Gives static access to the aggregator's DefaultPageUnitChangedEvent. Subscription is public and
 * by delegate, while publishing stays internal.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>The current project's default page unit changed.</summary>
  public sealed class DefaultPageUnitChangedEvent : CompositePresentationEvent<UnitChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<UnitChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultPageUnitChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<UnitChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultPageUnitChangedEvent>().Unregister(action);

    /// <summary>
    /// args carries the page unit before and after the change.
    /// </summary>
    internal static void Publish(UnitChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultPageUnitChangedEvent>().Broadcast(args);
  }
}
