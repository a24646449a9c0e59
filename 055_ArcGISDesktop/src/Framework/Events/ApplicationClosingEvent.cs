using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework.Events
{
  /// <summary>
  /// Published when the application is asked to close, before anything closes; a subscriber that
  /// sets Cancel keeps the application open.
  /// </summary>
  public sealed class ApplicationClosingEvent : AsyncPresentationEvent<CancelEventArgs>
  {
    private ApplicationClosingEvent() { }

    /// <summary>Registers the callback; keepSubscriberAlive true keeps it referenced until it is unsubscribed.</summary>
    public static SubscriptionToken Subscribe(Func<CancelEventArgs, Task> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<ApplicationClosingEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>Removes the subscription of the callback.</summary>
    public static void Unsubscribe(Func<CancelEventArgs, Task> action)
    {
      Model.EventAggregator.GetEvent<ApplicationClosingEvent>().Unregister(action);
    }

    /// <summary>Removes the subscription of the token.</summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<ApplicationClosingEvent>().Unregister(token);
    }

    /// <summary>Calls the subscribers one after the other and waits for them.</summary>
    internal static Task PublishAsync(CancelEventArgs args)
    {
      return Model.EventAggregator.GetEvent<ApplicationClosingEvent>().BroadcastAsync(args);
    }
  }
}
