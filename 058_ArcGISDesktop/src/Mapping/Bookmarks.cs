using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using EventArgs = System.EventArgs;
#region Imports

using System;

#endregion

namespace ArcGIS.Desktop.Mapping
{
  internal class BookmarkUIElementEventArgs : EventArgs
  {
    /// <summary>
    /// Holds the interaction's original event data untyped; receivers check EventType before
    /// casting it.
    /// </summary>
    public object EventArgs { get; set; }
    public object Sender { get; set; }
    public BookmarkUIElementEvent EventType { get; set; }

    public BookmarkUIElementEventArgs(object sender, object eventArgs, BookmarkUIElementEvent eventType)
    {
      Sender = sender;
      EventArgs = eventArgs;
      EventType = eventType;
    }

  }

  /// <summary>
  /// Bookmark UI element event.
  /// </summary>
  internal sealed class BookmarkUIElementEvents : CompositePresentationEvent<BookmarkUIElementEventArgs>
  {
    /// <summary>
    /// Subscribe to this event.
    /// </summary>
    /// <param name="action">Action to execute.</param>
    /// <param name="keepSubscriberAlive">Whether to keep the subscriber alive.</param>
    /// <returns> The subscription token.</returns>
    /// <remarks> Passing true for <paramref name="keepSubscriberAlive"/> will keep strong reference to <paramref name="action"/> and prevent the action from being GC.</remarks>
    public static SubscriptionToken Subscribe(Action<BookmarkUIElementEventArgs> action, bool keepSubscriberAlive = false)
    {
      // The event instance comes from the application's aggregator, so every caller shares the
      // same subscriber list.
      return FrameworkApplication.EventAggregator.GetEvent<BookmarkUIElementEvents>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribe from this event using original subscribing action.
    /// </summary>
    /// <param name="action">Action to unregister.</param>
    public static void Unsubscribe(Action<BookmarkUIElementEventArgs> action)
    {
      // Must be given the same delegate that was subscribed; a different delegate with the same
      // body does not match.
      FrameworkApplication.EventAggregator.GetEvent<BookmarkUIElementEvents>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribe from this event using subscribing token.
    /// </summary>
    /// <param name="token">Token to unregister.</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
      // Uses the token returned by Subscribe, which also works when the subscribed delegate is no
      // longer held.
      FrameworkApplication.EventAggregator.GetEvent<BookmarkUIElementEvents>().Unregister(token);
    }

    /// <summary>
    /// Publish this event.
    /// </summary>
    /// <param name="bookmarkEventArgs"></param>
    internal static void Publish(BookmarkUIElementEventArgs bookmarkEventArgs)
    {
      // Sends the arguments to every current subscriber of this event.
      FrameworkApplication.EventAggregator.GetEvent<BookmarkUIElementEvents>().Broadcast(bookmarkEventArgs);
    }

  }
}
