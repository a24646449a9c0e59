/*
 * Defines a framework event that carries the LasSchemaProvider whose schema state changed, plus
 * static helpers that route subscribe, unsubscribe and publish through the application's event
 * aggregator, so callers never fetch the event object themselves. LasSchemaProvider publishes it
 * after each load that actually reads, and after each save or remove.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;

namespace ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;

// Event args definition
internal class LasSchemaUpdatedEventArgs : EventArgs
{
  public LasSchemaUpdatedEventArgs(LasSchemaProvider updatedProvider)
  {
    UpdatedProvider = updatedProvider;
  }

  public LasSchemaProvider UpdatedProvider { get; }
}

// Event definition
internal class LasSchemaUpdatedEvent : CompositePresentationEvent<LasSchemaUpdatedEventArgs>
{
  #region Subscribe/Unsubscribe

  // Subscribe method
  public static SubscriptionToken Subscribe(Action<LasSchemaUpdatedEventArgs> action, bool keepSubscriberAlive = false)
  {
    // Returns the token that the token overload of Unsubscribe needs; keepSubscriberAlive is
    // passed straight to Register.
    return FrameworkApplication.EventAggregator.GetEvent<LasSchemaUpdatedEvent>().Register(action, keepSubscriberAlive);
  }

  // Unsubscribe methods
  public static void Unsubscribe(Action<LasSchemaUpdatedEventArgs> action)
  {
    FrameworkApplication.EventAggregator.GetEvent<LasSchemaUpdatedEvent>().Unregister(action);
  }

  /// <summary>
  /// Removes a subscription by the token Subscribe returned, for when the original delegate is not
  /// at hand.
  /// </summary>
  public static void Unsubscribe(SubscriptionToken token)
  {
    FrameworkApplication.EventAggregator.GetEvent<LasSchemaUpdatedEvent>().Unregister(token);
  }

  #endregion

  #region Publish

  internal static void Publish(LasSchemaUpdatedEventArgs eventArgs)
  {
    FrameworkApplication.EventAggregator.GetEvent<LasSchemaUpdatedEvent>().Broadcast(eventArgs);
  }

  #endregion
}
