/*
 * Static helpers route subscribe, unsubscribe and publish calls through the application's event
 * aggregator, fetching the ReviewerRulesRunExecuted event from it on each call. A subscriber
 * registers an action and keeps the returned token, or the action itself, to unregister later.
 * Publish broadcasts the event args to the registered actions.
 */
using ArcGIS.Core.Events;
using System;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events
{
    internal sealed class ReviewerRulesRunExecuted :
        ArcGIS.Core.Events.CompositePresentationEvent<ReviewerRulesRunExecutedEventArgs>
    {
        /// <summary>
        /// keepSubscriberAlive defaults to false. The returned token identifies this registration
        /// for the token overload of Unsubscribe.
        /// </summary>
        public static ArcGIS.Core.Events.SubscriptionToken Subscribe(
            Action<ReviewerRulesRunExecutedEventArgs> action,
            bool keepSubscriberAlive = false) =>
            ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesRunExecuted>().Register(action, keepSubscriberAlive);

        public static void Unsubscribe(Action<ReviewerRulesRunExecutedEventArgs> action) =>
            ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesRunExecuted>().Unregister(action);

        public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token) =>
            ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesRunExecuted>().Unregister(token);

        /// <summary>
        /// The new modifier hides the base Publish so that raising goes through the aggregator's
        /// Broadcast; internal limits raising to this assembly.
        /// </summary>
        internal new static void Publish(ReviewerRulesRunExecutedEventArgs eventArgs) =>
            ArcGIS.Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesRunExecuted>().Broadcast(eventArgs);
    }
}
