/*
 * Declares two separate events for the default symbol size units, one for 2D page symbols and one
 * for 3D real-world symbols, so a subscriber can listen to one without being told of the other.
 * Both reach their aggregator instances through GetEvent and both carry the old and new
 * DisplayUnit in UnitChangedEventArgs.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>The current project's default unit of 2D (page) symbol sizes changed.</summary>
  public sealed class DefaultSymbol2DUnitChangedEvent : CompositePresentationEvent<UnitChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<UnitChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultSymbol2DUnitChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<UnitChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultSymbol2DUnitChangedEvent>().Unregister(action);

    /// <summary>
    /// Only this assembly can raise the 2D change.
    /// </summary>
    internal static void Publish(UnitChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultSymbol2DUnitChangedEvent>().Broadcast(args);
  }

  /// <summary>The current project's default unit of 3D (real-world) symbol sizes changed.</summary>
  public sealed class DefaultSymbol3DUnitChangedEvent : CompositePresentationEvent<UnitChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<UnitChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultSymbol3DUnitChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<UnitChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultSymbol3DUnitChangedEvent>().Unregister(action);

    /// <summary>
    /// Publishing the 3D event does not raise the 2D one, so a change to both units needs two
    /// Publish calls.
    /// </summary>
    internal static void Publish(UnitChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<DefaultSymbol3DUnitChangedEvent>().Broadcast(args);
  }
}
