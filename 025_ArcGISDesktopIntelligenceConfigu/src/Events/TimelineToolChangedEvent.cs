/*
 * Wraps the framework event aggregator for timeline tool changes. Subscribe registers a handler
 * and returns a token, either Unsubscribe overload removes it, and Publish broadcasts a payload to
 * current subscribers.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
  /// <summary>
  /// Provides data for the <see cref="TimelineToolChangedEvent"/>.
  /// </summary>
  internal sealed class TimelineToolChangedEvent : CompositePresentationEvent<TimelineToolChangedEventArgs>
  {
    /// <summary>
    /// The token returned here is what the token overload of Unsubscribe expects. Unless
    /// keepSubscriberReferenceAlive is true, the aggregator is not asked to keep the subscriber
    /// alive.
    /// </summary>
    public static SubscriptionToken Subscribe(System.Action<TimelineToolChangedEventArgs> action, bool keepSubscriberReferenceAlive = false)
    {
      return FrameworkApplication.EventAggregator
        .GetEvent<TimelineToolChangedEvent>()
        .Register(action, keepSubscriberReferenceAlive);
    }

    /// <summary>
    /// The delegate passed here must be the one given to Subscribe.
    /// </summary>
    public static void Unsubscribe(System.Action<TimelineToolChangedEventArgs> subscriber)
    {
      FrameworkApplication.EventAggregator
        .GetEvent<TimelineToolChangedEvent>()
        .Unregister(subscriber);
    }

    /// <summary>
    /// Removal through the token that Subscribe returned.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator
        .GetEvent<TimelineToolChangedEvent>()
        .Unregister(token);
    }

    /// <summary>
    /// Internal, so only this assembly can raise the event.
    /// </summary>
    internal static void Publish(TimelineToolChangedEventArgs payload)
    {
      FrameworkApplication.EventAggregator
        .GetEvent<TimelineToolChangedEvent>()
        .Broadcast(payload);
    }
  }
}
