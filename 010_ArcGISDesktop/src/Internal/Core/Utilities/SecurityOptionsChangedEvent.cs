/*
 * Carries changed security options from the options page to subscribers through the application's
 * event aggregator. Each static member fetches the single event instance from the aggregator, so
 * subscribing, unsubscribing and publishing all meet on that one instance.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
  /// <summary>The security options changed (the options page committed them); the views that show hyperlinks update them.</summary>
  public sealed class SecurityOptionsChangedEvent : CompositePresentationEvent<SecurityOptionsChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<SecurityOptionsChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<SecurityOptionsChangedEvent>().Register(action, keepSubscriberAlive);

    /// <summary>
    /// Takes the token that Subscribe returned.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<SecurityOptionsChangedEvent>().Unregister(token);

    /// <summary>
    /// Internal, so only this assembly can broadcast a change, and each broadcast wraps the changes
    /// in new event args.
    /// </summary>
    internal static void Publish(SecurityOptionChanges changes) =>
      FrameworkApplication.EventAggregator.GetEvent<SecurityOptionsChangedEvent>().Broadcast(new SecurityOptionsChangedEventArgs(changes));
  }

  public class SecurityOptionsChangedEventArgs : EventArgs
  {
    public SecurityOptionsChangedEventArgs(SecurityOptionChanges changes) => Changes = changes;

    /// <summary>The options that changed.</summary>
    public SecurityOptionChanges Changes { get; }
  }
}
