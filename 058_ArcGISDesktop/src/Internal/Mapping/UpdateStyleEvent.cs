/*
 * Wraps one framework event aggregator channel for style updates in static helpers, so callers can
 * subscribe, unsubscribe and publish without fetching the event themselves. Subscribe returns a
 * token, and either that token or the original delegate can later remove the handler.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;
using System.Windows.Media.Media3D;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public class UpdateStyleEvent : CompositePresentationEvent<UpdateStyleEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<UpdateStyleEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<UpdateStyleEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<UpdateStyleEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<UpdateStyleEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<UpdateStyleEvent>().Unregister(token);
    }

    public static void Publish(UpdateStyleEventArgs updateEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<UpdateStyleEvent>().Broadcast(updateEventArgs);
    }
  }

  public class UpdateStyleEventArgs : EventArgs
  {
    /// <summary>
    /// Only the name is required; the style defaults to null and apply defaults to true.
    /// </summary>
    public UpdateStyleEventArgs(string name, object style = null, bool apply = true)
    {
      Name = name;
      Style = style;
      Apply = apply;
    }

    public string Name { get; set; }

    public object Style { get; set; }

    public bool Apply { get; set; }
  }
}
