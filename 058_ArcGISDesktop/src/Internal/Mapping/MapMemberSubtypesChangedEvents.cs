using System;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Internal subtype changes event, subscribe to this to be notified when subtype changes
  /// </summary>
  public sealed class MapMemberSubtypesChangedEvents
                 : ArcGIS.Core.Events.CompositePresentationEvent
                    <MapMemberSubtypesChangedEventArgs>
  {
    /// <summary>Register a MapMemberSubtypesChanged event</summary>
    /// <param name="action">Action</param>
    /// <param name="keepSubscriberAlive">true if the subscriber object won't be deleted (a strong reference);
    /// false if the subscriber can be deleted by the garbage collector (a weak reference)</param>
    /// <returns>The subscription token</returns>
    public static ArcGIS.Core.Events.SubscriptionToken Subscribe(
        Action<MapMemberSubtypesChangedEventArgs> action, 
        bool keepSubscriberAlive = false)
    {
      // Resolves the one shared MapMemberSubtypesChangedEvents from the event aggregator. A weak
      // subscription can end silently once its subscriber is collected.
      return FrameworkApplication.EventAggregator
          .GetEvent<MapMemberSubtypesChangedEvents>()
          .Register(action, keepSubscriberAlive);
    }

    /// <summary>Unregister a MapMemberSubtypesChanged event</summary>
    /// <param name="action">Action</param>
    public static void Unsubscribe(Action<MapMemberSubtypesChangedEventArgs> action)
    {
      // Only removes a registration made with this same action.
      FrameworkApplication.EventAggregator
          .GetEvent<MapMemberSubtypesChangedEvents>()
          .Unregister(action);
    }

    /// <summary>Unsubscribe using a Subscription token</summary>
    /// <param name="token">Subscription token</param>
    /// <remarks>This is the preferred way to unsubscribe if you used the subscribe
    /// method that returned a subscription token</remarks>
    public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
    {
      // Prefer this overload when the token returned by Subscribe was kept.
      FrameworkApplication.EventAggregator
          .GetEvent<MapMemberSubtypesChangedEvents>()
          .Unregister(token);
    }

    /// <summary>Publish a MapMemberSubtypesChanged event</summary>
    /// <param name="layerFieldDescriptionChangedEventArgs"><see cref="MapMemberSubtypesChangedEventArgs"/></param>
    internal static void Publish(MapMemberSubtypesChangedEventArgs layerFieldDescriptionChangedEventArgs)
    {
      // Publishing is internal, so only this assembly raises the event, while any code may
      // subscribe.
      FrameworkApplication.EventAggregator
          .GetEvent<MapMemberSubtypesChangedEvents>()
          .Broadcast(layerFieldDescriptionChangedEventArgs);
    }
  }
}
