/*
 * Wraps the aggregator's instance of DefaultLocationUnitChangedEvent in static members. Any code
 * can subscribe or unsubscribe by delegate, but only this assembly can publish.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>The current project's default location (coordinate) unit changed.</summary>
  public sealed class DefaultLocationUnitChangedEvent : CompositePresentationEvent<UnitChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<UnitChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultLocationUnitChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<UnitChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultLocationUnitChangedEvent>().Unregister(action);

    /// <summary>
    /// Internal, so only this assembly raises the change; args holds the previous and the new
    /// DisplayUnit.
    /// </summary>
    internal static void Publish(UnitChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultLocationUnitChangedEvent>().Broadcast(args);
  }
}
