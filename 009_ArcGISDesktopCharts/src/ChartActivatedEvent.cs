using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Event Args for a change to the ChartActivated property. 
    /// </summary>
    internal sealed class ChartActivatedEvent : CompositePresentationEvent<ChartActivatedEventArgs>
    {
        /// <summary>
        /// Subscribe to this event
        /// </summary>
        /// <param name="action">Action to take</param>
        /// <param name="keepSubscriberAlive">True to use a strong reference to subscriber, false otherwise</param>
        /// <returns>The Subscription Token</returns>
        public static SubscriptionToken Subscribe(Action<ChartActivatedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // The default weak reference lets a view model be collected while still subscribed;
            // pass true to keep the handler alive.
            return FrameworkApplication.EventAggregator.GetEvent<ChartActivatedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe if the action has been registered
        /// </summary>
        /// <param name="action">registered action</param>
        public static void Unsubscribe(Action<ChartActivatedEventArgs> action)
        {
            // Needs the exact delegate instance used when subscribing.
            FrameworkApplication.EventAggregator.GetEvent<ChartActivatedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe if the subscription token has been registered
        /// </summary>
        /// <param name="token">registered subscription token</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Token-based removal is needed when the handler was an anonymous lambda.
            FrameworkApplication.EventAggregator.GetEvent<ChartActivatedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish 
        /// </summary>
        /// <param name="mapMemberChangedEventArgs">event args</param>
        internal static void Publish(ChartActivatedEventArgs mapMemberChangedEventArgs)
        {
            // Broadcasting is limited to this assembly; external code can only listen.
            FrameworkApplication.EventAggregator.GetEvent<ChartActivatedEvent>().Broadcast(mapMemberChangedEventArgs);
        }
    }
}
