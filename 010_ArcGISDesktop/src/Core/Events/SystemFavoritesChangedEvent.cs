using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Core.Events
{
	/// <summary>  
	/// This event fires when an item is added or removed from Favorites
	/// </summary>  
	public sealed class SystemFavoritesChangedEvent : CompositePresentationEvent<EventArgs>
	{
        /// <summary>
        /// A private constructor prevents new instances in code; the aggregator creates the shared
        /// instance.
        /// </summary>
        private SystemFavoritesChangedEvent() { }

        // Singleton
        private static SystemFavoritesChangedEvent Event
        {
            get
            {
                // Resolved on each access so all callers share the aggregator's single instance.
                return FrameworkApplication.EventAggregator.GetEvent<SystemFavoritesChangedEvent>();
            }
        }

        /// <summary>
        /// Register an 'action' callback to be invoked when this event is published
        /// </summary>
        /// <param name="action">An instance of <see cref="System.Action{EventArgs}"/> that will be executed 
        /// when the event is appropriately published.</param>
        /// <param name="keepSubscriberAlive">'true' if the publisher des not need to hold a reference to subscriber otherwise 'false' </param>
        /// <returns><see cref="SubscriptionToken"/> object instance</returns>
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            // The default false lets an otherwise unreferenced subscriber stop receiving the
            // event; true holds it until unsubscribed.
            return Event.Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribes a previously registered callback from the event 
        /// </summary>
        /// <param name="action">The <see cref="System.Action{EventArgs}"/> callback that was used to subscribe to this event.</param>
        public static void Unsubscribe(Action<EventArgs> action)
        {
            // Needs the exact delegate instance that was passed to Subscribe.
            Event.Unregister(action);
        }

        /// <summary>
        /// Unsubscribes a previously registered callback from the event 
        /// </summary>
        /// <param name="token">A <see cref="SubscriptionToken"/> token that identifies the subscription to remove.</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Use the token to remove subscriptions made with anonymous lambdas.
            Event.Unregister(token);
        }

        /// <summary>  
        /// Publish the event, executing the <see cref="System.Action{EventArgs}"/> that were provided 
        /// during registration.  
        /// </summary>  
        internal static void Publish(EventArgs args)
        {
            // Raised only from this assembly, separately from FavoritesChangedEvent, so listeners
            // needing both must subscribe to both.
            Event.Broadcast(args);
        }
    }
}
