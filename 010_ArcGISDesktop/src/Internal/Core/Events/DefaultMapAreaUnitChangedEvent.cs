/*
 * Gives static access to the aggregator's DefaultMapAreaUnitChangedEvent. Subscribing and
 * unsubscribing are public and work by delegate.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>The current project's default map area unit changed.</summary>
  public sealed class DefaultMapAreaUnitChangedEvent : CompositePresentationEvent<UnitChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<UnitChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultMapAreaUnitChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<UnitChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultMapAreaUnitChangedEvent>().Unregister(action);

    /// <summary>
    /// Only this assembly can publish; subscribers receive the old and new area DisplayUnit.
    /// </summary>
    internal static void Publish(UnitChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultMapAreaUnitChangedEvent>().Broadcast(args);
  }
}
