/*
 * Static helpers wrap a framework event that carries plain EventArgs. Each helper fetches the
 * event from the application's event aggregator and forwards the call, so callers never hold the
 * event object. Publish without arguments broadcasts EventArgs.Empty, and the SubscriptionToken
 * returned by Subscribe can later be passed to Unsubscribe.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  public sealed class GPToolBeforeExecuteEvent : CompositePresentationEvent<EventArgs>
  {
    public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<GPToolBeforeExecuteEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<EventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<GPToolBeforeExecuteEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<GPToolBeforeExecuteEvent>().Unregister(token);
    }

    public static void Publish(EventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<GPToolBeforeExecuteEvent>().Broadcast(args);
    }

    public static void Publish()
    {
      GPToolBeforeExecuteEvent.Publish(EventArgs.Empty);
    }
  }
}
