using System;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Framework.Events
{
  /// <summary>
  /// Published after the current tool changed.
  /// </summary>
  public sealed class ActiveToolChangedEvent : CompositePresentationEvent<ToolEventArgs>
  {
    private ActiveToolChangedEvent() { }

    /// <summary>Registers the callback; keepSubscriberAlive true keeps it referenced until it is unsubscribed.</summary>
    public static SubscriptionToken Subscribe(Action<ToolEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ActiveToolChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>Removes the subscription of the callback.</summary>
    public static void Unsubscribe(Action<ToolEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ActiveToolChangedEvent>().Unregister(action);
    }

    /// <summary>Removes the subscription of the token.</summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ActiveToolChangedEvent>().Unregister(token);
    }

    /// <summary>Calls the subscribers with the arguments.</summary>
    internal static void Publish(ToolEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<ActiveToolChangedEvent>().Broadcast(args);
    }
  }
}
