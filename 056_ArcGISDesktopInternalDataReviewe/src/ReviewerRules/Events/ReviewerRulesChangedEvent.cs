/*
 * Defines an aggregator event that announces a changed set of reviewer rules. Static wrappers over
 * FrameworkApplication.EventAggregator register, unregister by action or token, and broadcast, and
 * the argument type holds the rule collection.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events
{
    /// <summary>
    /// Reviewer rules changed event.
    /// </summary>
    internal sealed class ReviewerRulesChangedEvent : CompositePresentationEvent<ReviewerRulesChangedEventArgs>
    {
        /// <summary>
        /// Passing keepSubscriberAlive as true makes the aggregator hold a strong reference to the
        /// action, so such a subscriber must later unsubscribe, either with the action or with the
        /// returned token.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<ReviewerRulesChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesChangedEvent>().Register(action, keepSubscriberAlive);
        }
        public static void Unsubscribe(Action<ReviewerRulesChangedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesChangedEvent>().Unregister(action);
        }
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesChangedEvent>().Unregister(token);
        }
        /// <summary>
        /// Broadcasts the arguments to the actions currently registered for this event type, and
        /// only this assembly can call it.
        /// </summary>
        internal static void Publish(ReviewerRulesChangedEventArgs ReviewerRulesEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesChangedEvent>().Broadcast(ReviewerRulesEventArgs);
        }
    }
    /// <summary>
    /// Arguments for ReviewerRulesChangedEvent.
    /// </summary>
    internal sealed class ReviewerRulesChangedEventArgs : EventArgs
    {
        public ReviewerRulesChangedEventArgs(ItemsChangeObservableCollection<BaseReviewerValidationRule> reviewerRules)
        {
            this.RevieweRules = reviewerRules;
        }

        /// <summary>
        /// Holds the collection passed to the constructor, and the private setter stops receivers
        /// from replacing it.
        /// </summary>
        public ItemsChangeObservableCollection<BaseReviewerValidationRule> RevieweRules
        { get; private set; }
    }
}
