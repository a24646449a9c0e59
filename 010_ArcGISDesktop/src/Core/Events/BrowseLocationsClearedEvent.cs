using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Core.Events
{
    /// <summary>  
    /// This event fires when the user explicitly clears a browse location
    /// </summary>  
    public sealed class BrowseLocationsClearedEvent : CompositePresentationEvent<EventArgs>
    {
        // Ctor internal to restrict event scope  
        internal BrowseLocationsClearedEvent() { }
        /// <summary>  
        /// Register a callback to be invoked when this event is published  
        /// </summary>  
        /// <param name="action">An instance of <see cref="System.Action{EventArgs}"/> that will be executed  
        /// when the event is appropriately published.</param>  
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            // With keepSubscriberAlive false the default, a subscriber that nothing else
            // references may stop receiving the event; pass true for lambdas that must keep
            // firing.
            return FrameworkApplication.EventAggregator.GetEvent<BrowseLocationsClearedEvent>(
                ).Register(action, keepSubscriberAlive);
        }
        /// <summary>  
        /// Unregister a previously registered callback  
        /// </summary>  
        /// <param name="action">The <see cref="System.Action{EventArgs}"/> that was used to subscribe to this event.</param>  
        public static void Unsubscribe(Action<EventArgs> action)
        {
            // Matches the registered delegate instance; a fresh delegate with the same target and
            // method is not guaranteed to remove the same subscription.
            FrameworkApplication.EventAggregator.GetEvent<BrowseLocationsClearedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unregister a previously registered callback
        /// </summary>
        /// <param name="token">A <see cref="SubscriptionToken"/> token that identifies the subscription to remove.</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Prefer this overload for lambda subscriptions, since the token is the only handle to
            // them.
            FrameworkApplication.EventAggregator.GetEvent<BrowseLocationsClearedEvent>().Unregister(token);
        }

        /// <summary>  
        /// Publish the event, executing the <see cref="System.Action{EventArgs}"/> that were provided   
        /// during registration.  
        /// </summary>  
        internal static void Publish(EventArgs eventArgs)
        {
            // Only this assembly publishes; the arguments carry no data, so subscribers learn only
            // that a clear happened.
            FrameworkApplication.EventAggregator.GetEvent<BrowseLocationsClearedEvent>().Broadcast(eventArgs);
        }
    }
}
