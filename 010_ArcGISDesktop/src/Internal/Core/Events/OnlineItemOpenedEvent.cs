using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>The arguments of OnlineItemOpenedEvent: the JSON of the portal item that was opened.</summary>
  public class OnlineItemOpenedEventArgs : EventArgs
  {
    public OnlineItemOpenedEventArgs(string itemJSON)
    {
      ItemJSON = itemJSON;
    }

    public string ItemJSON { get; }
  }

  /// <summary>Raised when the application opens a portal item (the item's JSON), for the extension that handles its type.</summary>
  public sealed class OnlineItemOpenedEvent : CompositePresentationEvent<OnlineItemOpenedEventArgs>
  {
    private OnlineItemOpenedEvent() { }

    public static SubscriptionToken Subscribe(Action<OnlineItemOpenedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<OnlineItemOpenedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<OnlineItemOpenedEventArgs> action) => FrameworkApplication.EventAggregator.GetEvent<OnlineItemOpenedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) => FrameworkApplication.EventAggregator.GetEvent<OnlineItemOpenedEvent>().Unregister(token);

    internal static void Publish(OnlineItemOpenedEventArgs args) => FrameworkApplication.EventAggregator.GetEvent<OnlineItemOpenedEvent>().Broadcast(args);
  }
}
