using System;
using ArcGIS.Core.Events;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework.Events
{
  /// <summary>
  /// Published after another pane or dock pane became the active window.
  /// </summary>
  public sealed class ActiveWindowChangedEvent : CompositePresentationEvent<WindowEventArgs>
  {
    private ActiveWindowChangedEvent() { }

    /// <summary>Registers the callback; keepSubscriberAlive true keeps it referenced until it is unsubscribed.</summary>
    public static SubscriptionToken Subscribe(Action<WindowEventArgs> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<ActiveWindowChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>Removes the subscription of the callback.</summary>
    public static void Unsubscribe(Action<WindowEventArgs> action)
    {
      Model.EventAggregator.GetEvent<ActiveWindowChangedEvent>().Unregister(action);
    }

    /// <summary>Removes the subscription of the token.</summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<ActiveWindowChangedEvent>().Unregister(token);
    }

    /// <summary>Calls the subscribers with the arguments.</summary>
    internal static void Publish(WindowEventArgs args)
    {
      Model.EventAggregator.GetEvent<ActiveWindowChangedEvent>().Broadcast(args);
    }
  }
}
