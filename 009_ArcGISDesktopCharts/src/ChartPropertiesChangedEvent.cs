using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Event Args for when the chart properties are changed
    /// </summary>
    sealed class ChartPropertiesChangedEvent : CompositePresentationEvent<ChartPropertiesChangedEventArgs>
    {
        /// <summary>
        /// Subscribe to this event
        /// </summary>
        /// <param name="action">Action to take</param>
        /// <param name="keepSubscriberAlive">True to use a strong reference to subscriber, false otherwise</param>
        /// <returns>The Subscription Token</returns>
        public static SubscriptionToken Subscribe(Action<ChartPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Each call goes through the shared framework aggregator, so every subscriber of this
            // event type receives every broadcast. With the default of false the subscriber is
            // weakly held and may be collected without ever unsubscribing.
            return FrameworkApplication.EventAggregator.GetEvent<ChartPropertiesChangedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe if the action has been registered
        /// </summary>
        /// <param name="action">registered action</param>
        public static void Unsubscribe(Action<ChartPropertiesChangedEventArgs> action)
        {
            // Removes the registration made with this same delegate instance; a new lambda with
            // the same body is a different instance.
            FrameworkApplication.EventAggregator.GetEvent<ChartPropertiesChangedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe if the subscription token has been registered
        /// </summary>
        /// <param name="token">registered subscription token</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Prefer the token when the action was a lambda, since the token returned by Subscribe
            // identifies the registration directly.
            FrameworkApplication.EventAggregator.GetEvent<ChartPropertiesChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish 
        /// </summary>
        /// <param name="mapMemberChangedEventArgs">event args</param>
        internal static void Publish(ChartPropertiesChangedEventArgs mapMemberChangedEventArgs)
        {
            // Only code inside this assembly can broadcast, while subscribers may sit outside it.
            // Every handler registered for this event type is reached.
            FrameworkApplication.EventAggregator.GetEvent<ChartPropertiesChangedEvent>().Broadcast(mapMemberChangedEventArgs);
        }
    }

    /// <summary>
    /// Event Args for when the chart properties are changed by the UI. This is necessitated by the need
    /// for the Update button on the ChartAuthoring ribbon UI. If we change chart default properties 
    /// (e.g. icons) this event will be clicked and the UI will not be updated. We only want to respond
    /// to the UI events.
    /// </summary>
    sealed class ChartPropertiesChangedUIEvent : CompositePresentationEvent<ChartPropertiesChangedEventArgs>
    {
        /// <summary>
        /// Subscribe to this event
        /// </summary>
        /// <param name="action">Action to take</param>
        /// <param name="keepSubscriberAlive">True to use a strong reference to subscriber, false otherwise</param>
        /// <returns>The Subscription Token</returns>
        public static SubscriptionToken Subscribe(Action<ChartPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // This is a separate event type from ChartPropertiesChangedEvent even though it
            // carries the same args, so subscribers here never receive the other event's
            // broadcasts.
            return FrameworkApplication.EventAggregator.GetEvent<ChartPropertiesChangedUIEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe if the action has been registered
        /// </summary>
        /// <param name="action">registered action</param>
        public static void Unsubscribe(Action<ChartPropertiesChangedEventArgs> action)
        {
            // Unregistering from this event leaves any subscription to ChartPropertiesChangedEvent
            // in place.
            FrameworkApplication.EventAggregator.GetEvent<ChartPropertiesChangedUIEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe if the subscription token has been registered
        /// </summary>
        /// <param name="token">registered subscription token</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // The token must come from this class's Subscribe; a token from the non-UI event
            // belongs to a different event instance.
            FrameworkApplication.EventAggregator.GetEvent<ChartPropertiesChangedUIEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish 
        /// </summary>
        /// <param name="mapMemberChangedEventArgs">event args</param>
        internal static void Publish(ChartPropertiesChangedEventArgs mapMemberChangedEventArgs)
        {
            // Publish here for changes made through the UI, and on ChartPropertiesChangedEvent for
            // other changes, so the two sets of listeners stay apart.
            FrameworkApplication.EventAggregator.GetEvent<ChartPropertiesChangedUIEvent>().Broadcast(mapMemberChangedEventArgs);
        }
    }
}
