/*
 * Defines UnitChangedEventArgs, the old-and-new pair carried by the default location, angular,
 * area, linear, page and symbol unit events. It also defines the event for the default map linear
 * unit, whose static members reach the aggregator's instance through GetEvent.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>The unit that was the default of its kind, and the one that is now.</summary>
  public sealed class UnitChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Stores both units as given, with no check that they differ or are non-null.
    /// </summary>
    public UnitChangedEventArgs(DisplayUnit oldUnit, DisplayUnit newUnit)
    {
      OldUnit = oldUnit;
      NewUnit = newUnit;
    }

    public DisplayUnit OldUnit { get; }

    public DisplayUnit NewUnit { get; }
  }

  /// <summary>The current project's default map linear unit changed.</summary>
  public sealed class DefaultMapLinearUnitChangedEvent : CompositePresentationEvent<UnitChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<UnitChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultMapLinearUnitChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<UnitChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultMapLinearUnitChangedEvent>().Unregister(action);

    /// <summary>
    /// Internal, so only this assembly can publish the linear unit change.
    /// </summary>
    internal static void Publish(UnitChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultMapLinearUnitChangedEvent>().Broadcast(args);
  }
}
