using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Event Args for when the remove charts button has been clicked
    /// </summary>
    sealed class RemoveChartsEvent : CompositePresentationEvent<RemoveChartsEventArgs>
    {

        /// <summary>
        /// Subscribe to this event
        /// </summary>
        /// <param name="action">Action to take</param>
        /// <param name="keepSubscriberAlive">True to use a strong reference to subscriber, false otherwise</param>
        /// <returns>The Subscription Token</returns>
        public static SubscriptionToken Subscribe(Action<RemoveChartsEventArgs> action, bool keepSubscriberAlive = false)
        {
            // The subscriber is weakly held by default, so an owner that must keep receiving this
            // event has to stay referenced.
            return FrameworkApplication.EventAggregator.GetEvent<RemoveChartsEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe if the action has been registered
        /// </summary>
        /// <param name="action">registered action</param>
        public static void Unsubscribe(Action<RemoveChartsEventArgs> action)
        {
            // Removal matches by delegate identity, not by the method the delegate calls.
            FrameworkApplication.EventAggregator.GetEvent<RemoveChartsEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe if the subscription token has been registered
        /// </summary>
        /// <param name="token">registered subscription token</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // The token returned by Subscribe is the reliable handle for lambda subscriptions.
            FrameworkApplication.EventAggregator.GetEvent<RemoveChartsEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish 
        /// </summary>
        /// <param name="mapMemberChangedEventArgs">event args</param>
        internal static void Publish(RemoveChartsEventArgs mapMemberChangedEventArgs)
        {
            // All registered handlers receive the same args object.
            FrameworkApplication.EventAggregator.GetEvent<RemoveChartsEvent>().Broadcast(mapMemberChangedEventArgs);
        }
    }
}
