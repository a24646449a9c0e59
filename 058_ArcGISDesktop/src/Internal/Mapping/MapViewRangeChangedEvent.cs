using System;
using System.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Represents a <see cref="MapViewRangeChangedEvent"/> that occurs when the range of a map view is changed.
  /// </summary>
  public sealed class MapViewRangeChangedEvent : CompositePresentationEvent<MapViewRangeChangedEventArgs>
  {
    /// <summary>
    /// Subscribes the specified action.
    /// </summary>
    /// <param name="action">The action.</param>
    /// <param name="keepSubscriberAlive">if set to <c>true</c> [keep subscriber alive].</param>
    /// <returns> The subscription token. </returns>
    /// <remarks>
    /// <para>
    /// If the subscription is not kept alive the application must keep
    /// a reference to the subscription token. Otherwise the token will be garbage collected
    /// and unsubscribed from the event. Alternatively the application can call the
    /// Unsubscribe method on the event.
    ///</para>
    ///<para>
    /// Ensure the thread calling the subscriber method is the MCT.  It is the
    /// responsibility of the subscriber to handle threading and cross thread marshelling.</para>
    /// </remarks>
    public static SubscriptionToken Subscribe(Action<MapViewRangeChangedEventArgs> action,
                               bool keepSubscriberAlive = false)
    {
      // Each call looks the event up on the shared aggregator, so every subscriber of this type
      // shares one event instance.
      return FrameworkApplication.EventAggregator.GetEvent<MapViewRangeChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes the specified action.
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<MapViewRangeChangedEventArgs> action)
    {
      // Only removes a subscription made with this same delegate instance; an equal-looking lambda
      // created elsewhere is not matched.
      FrameworkApplication.EventAggregator.GetEvent<MapViewRangeChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the specified token.
    /// </summary>
    /// <param name="token">The token.</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
      // Use this overload when the token from Subscribe was kept; it removes exactly that
      // subscription.
      FrameworkApplication.EventAggregator.GetEvent<MapViewRangeChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the specified event args.
    /// </summary>
    /// <param name="mapViewRangeEventArgs">The event args.</param>
    /// <remarks>Mostly Framework is the caller.  A product using a flow
    /// execution mechanism not based on Framework should call Publish when the event occurs.</remarks>
    internal static void Publish(MapViewRangeChangedEventArgs mapViewRangeEventArgs)
    {
      // Broadcast reaches all current subscribers on the calling thread, so subscribers must
      // marshal to the thread they need.
      FrameworkApplication.EventAggregator.GetEvent<MapViewRangeChangedEvent>().Broadcast(mapViewRangeEventArgs);
    }
  }
}
