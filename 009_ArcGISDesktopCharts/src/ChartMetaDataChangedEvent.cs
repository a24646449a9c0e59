using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Event Args for when the chart's meta data is changed
    /// </summary>
    sealed class ChartMetaDataChangedEvent : CompositePresentationEvent<ChartMetaDataChangedEventArgs>
    {

        /// <summary>
        /// Subscribe to this event
        /// </summary>
        /// <param name="action">Action to take</param>
        /// <param name="keepSubscriberAlive">True to use a strong reference to subscriber, false otherwise</param>
        /// <returns>The Subscription Token</returns>
        public static SubscriptionToken Subscribe(Action<ChartMetaDataChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Subscribers are weakly held unless keepSubscriberAlive is true, so an owner that
            // must keep receiving this event has to stay referenced.
            return FrameworkApplication.EventAggregator.GetEvent<ChartMetaDataChangedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe if the action has been registered
        /// </summary>
        /// <param name="action">registered action</param>
        public static void Unsubscribe(Action<ChartMetaDataChangedEventArgs> action)
        {
            // Matches by delegate instance, so pass the same delegate that was registered.
            FrameworkApplication.EventAggregator.GetEvent<ChartMetaDataChangedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe if the subscription token has been registered
        /// </summary>
        /// <param name="token">registered subscription token</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Works for lambda subscriptions, where the original delegate instance is often not
            // kept.
            FrameworkApplication.EventAggregator.GetEvent<ChartMetaDataChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish 
        /// </summary>
        /// <param name="chartMetaDataChangedEventArgs">event args</param>
        internal static void Publish(ChartMetaDataChangedEventArgs chartMetaDataChangedEventArgs)
        {
            // Every registered subscriber receives these args, so treat them as shared.
            FrameworkApplication.EventAggregator.GetEvent<ChartMetaDataChangedEvent>().Broadcast(chartMetaDataChangedEventArgs);
        }
    }
}
