/*
 * Wraps the aggregator's instance of DefaultMapAngularUnitChangedEvent in static members. Any code
 * can subscribe or unsubscribe by delegate, but publishing stays internal.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>The current project's default map angular unit changed.</summary>
  public sealed class DefaultMapAngularUnitChangedEvent : CompositePresentationEvent<UnitChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<UnitChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultMapAngularUnitChangedEvent>().Register(action, keepSubscriberAlive);

    /// <summary>
    /// There is no token overload, so removing a subscription needs the same delegate that was
    /// given to Subscribe.
    /// </summary>
    public static void Unsubscribe(Action<UnitChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultMapAngularUnitChangedEvent>().Unregister(action);

    internal static void Publish(UnitChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultMapAngularUnitChangedEvent>().Broadcast(args);
  }
}
