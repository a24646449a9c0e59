/*
 * Defines an aggregator event raised when a notification is clicked. Static helpers fetch the
 * event instance from FrameworkApplication.EventAggregator to subscribe, unsubscribe by action or
 * by token, and broadcast, and the argument type carries an execution id.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events
{
    /// <summary>
    /// Notification clicked event.
    /// </summary>
    internal sealed class NotificationClickedEvent : CompositePresentationEvent<NotificationClickedEventArgs>
    {
        /// <summary>
        /// Returns a token that the token overload of Unsubscribe accepts. With keepSubscriberAlive
        /// left false, the aggregator holds only a weak reference to the action.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<NotificationClickedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<NotificationClickedEvent>().Register(action, keepSubscriberAlive);
        }
        public static void Unsubscribe(Action<NotificationClickedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<NotificationClickedEvent>().Unregister(action);
        }
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<NotificationClickedEvent>().Unregister(token);
        }
        /// <summary>
        /// Publishing is internal to this assembly, while subscribing and unsubscribing are public.
        /// </summary>
        internal static void Publish(NotificationClickedEventArgs ReviewerRulesEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<NotificationClickedEvent>().Broadcast(ReviewerRulesEventArgs);
        }
    }
    /// <summary>
    /// Arguments for NotificationClickedEvent.
    /// </summary>
    internal sealed class NotificationClickedEventArgs : EventArgs
    {
        public NotificationClickedEventArgs(string galleryId)
        {
            // The constructor argument is stored as ExecutionId, and the private setter keeps it
            // fixed after construction.
            ExecutionId = galleryId;
        }

        public string ExecutionId
        { get; private set; }
    }
}
