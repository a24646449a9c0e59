using System;
using ArcGIS.Core.Events;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework.Events
{
  /// <summary>
  /// Published after words were added to the user's spelling dictionary.
  /// </summary>
  public sealed class DictionaryChangedEvent : CompositePresentationEvent<EventArgs>
  {
    private DictionaryChangedEvent() { }

    /// <summary>Registers the callback; keepSubscriberAlive true keeps it referenced until it is unsubscribed.</summary>
    public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<DictionaryChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>Removes the subscription of the callback.</summary>
    public static void Unsubscribe(Action<EventArgs> action)
    {
      Model.EventAggregator.GetEvent<DictionaryChangedEvent>().Unregister(action);
    }

    /// <summary>Removes the subscription of the token.</summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<DictionaryChangedEvent>().Unregister(token);
    }

    /// <summary>Calls the subscribers with the arguments.</summary>
    internal static void Publish(EventArgs args)
    {
      Model.EventAggregator.GetEvent<DictionaryChangedEvent>().Broadcast(args);
    }
  }
}
