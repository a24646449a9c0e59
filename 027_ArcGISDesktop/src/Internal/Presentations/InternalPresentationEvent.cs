using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The presentations' own notifications (pages reset or updated, the active page, guides, the view ready...);
  /// the arguments are InternalPresentationEventArgs or one of its kinds, each carrying the presentation's URI.
  /// </summary>
  internal sealed class InternalPresentationEvent : CompositePresentationEvent<InternalPresentationEventArgs>
  {
    internal static SubscriptionToken Subscribe(Action<InternalPresentationEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<InternalPresentationEvent>().Register(action, keepSubscriberAlive);
    }

    internal static void Unsubscribe(Action<InternalPresentationEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<InternalPresentationEvent>().Unregister(action);
    }

    internal static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<InternalPresentationEvent>().Unregister(token);
    }

    internal static void Publish(InternalPresentationEventArgs eventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<InternalPresentationEvent>().Broadcast(eventArgs);
    }
  }
}
