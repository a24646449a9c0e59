using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Event Args for when the styling of a chart element has been changed. This is used when just changing
    /// the style rather than moving or resizing the chart. This is so that the Charts pane can react. (Reloading
    /// all the charts is overkill)
    /// </summary>
    sealed class ChartElementStyleChangedEvent : CompositePresentationEvent<ChartElementStyleChangedEventArgs>
    {

        /// <summary>
        /// Subscribe to this event
        /// </summary>
        /// <param name="action">Action to take</param>
        /// <param name="keepSubscriberAlive">True to use a strong reference to subscriber, false otherwise</param>
        /// <returns>The Subscription Token</returns>
        public static SubscriptionToken Subscribe(Action<ChartElementStyleChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Lets a listener react to a style-only change without reloading every chart.
            // Subscribers are weakly held unless keepSubscriberAlive is true.
            return FrameworkApplication.EventAggregator.GetEvent<ChartElementStyleChangedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe if the action has been registered
        /// </summary>
        /// <param name="action">registered action</param>
        public static void Unsubscribe(Action<ChartElementStyleChangedEventArgs> action)
        {
            // Pass the exact delegate instance that was registered.
            FrameworkApplication.EventAggregator.GetEvent<ChartElementStyleChangedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe if the subscription token has been registered
        /// </summary>
        /// <param name="token">registered subscription token</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Use the token when the subscribed delegate was not stored.
            FrameworkApplication.EventAggregator.GetEvent<ChartElementStyleChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish 
        /// </summary>
        /// <param name="chartElementStyleChangedEventArgs">event args</param>
        internal static void Publish(ChartElementStyleChangedEventArgs chartElementStyleChangedEventArgs)
        {
            // Publish this event for style-only edits, not for moves or resizes, which have to be
            // signalled some other way.
            FrameworkApplication.EventAggregator.GetEvent<ChartElementStyleChangedEvent>().Broadcast(chartElementStyleChangedEventArgs);
        }
    }
}
