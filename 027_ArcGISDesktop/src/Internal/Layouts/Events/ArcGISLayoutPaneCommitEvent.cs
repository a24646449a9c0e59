/*
 * Exposes the layout pane commit event from the application event aggregator through static
 * subscribe, unsubscribe and publish helpers, each resolving the same instance by type.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
  /// <summary>
  /// Supports reacting to commit changed events in a layout pane 
  /// </summary>
  internal class ArcGISLayoutPaneCommitEvent : CompositePresentationEvent<EventArgs>
  {
    /// <summary>
    /// The default false for keepSubscriberAlive lets the subscriber be collected while still
    /// registered, so pass true to hold it strongly.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<System.EventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ArcGISLayoutPaneCommitEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Removes registrations by delegate, while the token overload removes only the registration
    /// that produced that token.
    /// </summary>
    public static void Unsubscribe(Action<System.EventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISLayoutPaneCommitEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISLayoutPaneCommitEvent>().Unregister(token);
    }

    internal static void Publish(EventArgs layoutChangedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISLayoutPaneCommitEvent>().Broadcast(layoutChangedEventArgs);
    }
  }
}
