using System;
using ArcGIS.Core.Events;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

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
      return Model.EventAggregator.GetEvent<ActiveToolChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>Removes the subscription of the callback.</summary>
    public static void Unsubscribe(Action<ToolEventArgs> action)
    {
      Model.EventAggregator.GetEvent<ActiveToolChangedEvent>().Unregister(action);
    }

    /// <summary>Removes the subscription of the token.</summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<ActiveToolChangedEvent>().Unregister(token);
    }

    /// <summary>Calls the subscribers with the arguments.</summary>
    internal static void Publish(ToolEventArgs args)
    {
      Model.EventAggregator.GetEvent<ActiveToolChangedEvent>().Broadcast(args);
    }
  }
}
