using System;
using ArcGIS.Core.Events;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework.Events
{
  /// <summary>
  /// Published once when the application is ready: the modules that load at start are loaded and the start page is shown.
  /// </summary>
  public sealed class ApplicationReadyEvent : CompositePresentationEvent<EventArgs>
  {
    private ApplicationReadyEvent() { }

    /// <summary>Registers the callback; keepSubscriberAlive true keeps it referenced until it is unsubscribed.</summary>
    public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<ApplicationReadyEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<EventArgs> action)
    {
      Model.EventAggregator.GetEvent<ApplicationReadyEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<ApplicationReadyEvent>().Unregister(token);
    }

    internal static void Publish(EventArgs args)
    {
      Model.EventAggregator.GetEvent<ApplicationReadyEvent>().Broadcast(args);
    }
  }
}
