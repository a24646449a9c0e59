/*
 * Wraps one framework event that carries a ReviewerRuleParticipatingResourcesChangedEventArgs, so
 * callers subscribe, unsubscribe and publish through static calls instead of fetching the event
 * from FrameworkApplication.EventAggregator themselves. Every method resolves the same event
 * through GetEvent, so a token returned by Subscribe can later be passed to the token overload of
 * Unsubscribe.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events
{
  /// <summary>
  /// Event that is fired when a property of a participating resource changes.
  /// </summary>
  internal sealed class ReviewerRuleParticipatingResourcesChangedEvent : CompositePresentationEvent<ReviewerRuleParticipatingResourcesChangedEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive is forwarded to Register unchanged, and the returned token identifies
    /// this one registration.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<ReviewerRuleParticipatingResourcesChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ReviewerRuleParticipatingResourcesChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<ReviewerRuleParticipatingResourcesChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ReviewerRuleParticipatingResourcesChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ReviewerRuleParticipatingResourcesChangedEvent>().Unregister(token);
    }

    internal static void Publish(ReviewerRuleParticipatingResourcesChangedEventArgs ParticipatingResourceChangedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<ReviewerRuleParticipatingResourcesChangedEvent>().Broadcast(ParticipatingResourceChangedEventArgs);
    }
  }
}
