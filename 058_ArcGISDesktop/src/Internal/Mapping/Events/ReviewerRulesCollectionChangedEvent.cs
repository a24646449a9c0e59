using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>
  /// Published when the reviewer rules of a map are added, changed or removed; the listeners read
  /// the rules again.
  /// </summary>
  public sealed class ReviewerRulesCollectionChangedEvent : CompositePresentationEvent<EventArgs>
  {
    public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
      => FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesCollectionChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<EventArgs> action)
      => FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesCollectionChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token)
      => FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesCollectionChangedEvent>().Unregister(token);

    internal static void Publish(EventArgs eventArgs)
      => FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesCollectionChangedEvent>().Broadcast(eventArgs);
  }
}
