using System;
using ArcGIS.Core.Events;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework.Events
{
  /// <summary>
  /// Published after another pane (or none) became the active pane.
  /// </summary>
  public sealed class ActivePaneChangedEvent : CompositePresentationEvent<PaneEventArgs>
  {
    private ActivePaneChangedEvent() { }

    /// <summary>Registers the callback; keepSubscriberAlive true keeps it referenced until it is unsubscribed.</summary>
    public static SubscriptionToken Subscribe(Action<PaneEventArgs> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<ActivePaneChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>Removes the subscription of the callback.</summary>
    public static void Unsubscribe(Action<PaneEventArgs> action)
    {
      Model.EventAggregator.GetEvent<ActivePaneChangedEvent>().Unregister(action);
    }

    /// <summary>Removes the subscription of the token.</summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<ActivePaneChangedEvent>().Unregister(token);
    }

    /// <summary>Calls the subscribers with the arguments.</summary>
    internal static void Publish(PaneEventArgs args)
    {
      Model.EventAggregator.GetEvent<ActivePaneChangedEvent>().Broadcast(args);
    }
  }
}
