/*
 * Routes element notifications through the application's event aggregator: Subscribe registers a
 * handler and returns a token, either Unsubscribe overload removes it by action or by that token,
 * and Publish broadcasts one argument set to every registered handler.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Layouts.Events
{
  public sealed class ElementEvent : CompositePresentationEvent<ElementEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<ElementEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ElementEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<ElementEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElementEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElementEvent>().Unregister(token);
    }

    /// <summary>
    /// Internal, so only this assembly raises the event; outside code can only subscribe.
    /// </summary>
    internal static void Publish(ElementEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElementEvent>().Broadcast(args);
    }
  }
}
