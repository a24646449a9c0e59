/*
 * Defines two view events carried by the application's event aggregator: the end of in-place text
 * editing in a view, and a change of the extent a view shows. Each class wraps the aggregator's
 * lookup of its own event type in static Subscribe, Unsubscribe and Publish methods, so callers
 * never fetch the event themselves.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    /// <summary>Raised when the in-place editing of an element's text in a view ends.</summary>
    public sealed class InlineEditingCompleteEvent : CompositePresentationEvent<ViewEventArgs>
    {
      /// <summary>
      /// keepSubscriberAlive goes to Register unchanged; keep the returned token to identify the
      /// subscription.
      /// </summary>
      public static SubscriptionToken Subscribe(Action<ViewEventArgs> action, bool keepSubscriberAlive = false) =>
        FrameworkApplication.EventAggregator.GetEvent<InlineEditingCompleteEvent>().Register(action, keepSubscriberAlive);

      public static void Unsubscribe(Action<ViewEventArgs> action) =>
        FrameworkApplication.EventAggregator.GetEvent<InlineEditingCompleteEvent>().Unregister(action);

      public static void Publish(ViewEventArgs args) =>
        FrameworkApplication.EventAggregator.GetEvent<InlineEditingCompleteEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when the extent a view shows changes (a map view's, a layout view's).</summary>
  public sealed partial class ViewerExtentChanged : CompositePresentationEvent<ViewEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<ViewEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<ViewerExtentChanged>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<ViewEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<ViewerExtentChanged>().Unregister(action);

    /// <summary>
    /// Internal, unlike InlineEditingCompleteEvent's public Publish, so only this assembly can
    /// raise extent changes.
    /// </summary>
    internal static void Publish(ViewEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<ViewerExtentChanged>().Broadcast(args);
  }
}
