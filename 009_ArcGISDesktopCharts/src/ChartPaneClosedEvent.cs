using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Event Args for when the Chart pane is closed
    /// </summary>
    internal sealed class ChartPaneClosedEvent : CompositePresentationEvent<ChartPaneClosedEventArgs>
    {
        /// <summary>
        /// Subscribe to this event
        /// </summary>
        /// <param name="action">Action to take</param>
        /// <param name="keepSubscriberAlive">True to use a strong reference to subscriber, false otherwise</param>
        /// <returns>The Subscription Token</returns>
        public static SubscriptionToken Subscribe(Action<ChartPaneClosedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // The subscriber is weakly held unless keepSubscriberAlive is true, so a collected
            // subscriber silently stops receiving this event.
            return FrameworkApplication.EventAggregator.GetEvent<ChartPaneClosedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe if the action has been registered
        /// </summary>
        /// <param name="action">registered action</param>
        public static void Unsubscribe(Action<ChartPaneClosedEventArgs> action)
        {
            // Only the identical delegate instance is removed.
            FrameworkApplication.EventAggregator.GetEvent<ChartPaneClosedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe if the subscription token has been registered
        /// </summary>
        /// <param name="token">registered subscription token</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Use the token returned by Subscribe when the delegate was not stored.
            FrameworkApplication.EventAggregator.GetEvent<ChartPaneClosedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish 
        /// </summary>
        /// <param name="mapMemberChangedEventArgs">event args</param>
        internal static void Publish(ChartPaneClosedEventArgs mapMemberChangedEventArgs)
        {
            // Every registered handler receives these args, so a change one handler makes to them
            // is seen by the others.
            FrameworkApplication.EventAggregator.GetEvent<ChartPaneClosedEvent>().Broadcast(mapMemberChangedEventArgs);
        }
    }
}
