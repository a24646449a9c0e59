using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Core.Events
{
	/// <summary>  
	/// This event fires when an item is added or removed from favorites folder
	/// </summary>  
	public sealed class FavoritesChangedEvent : CompositePresentationEvent<EventArgs>
	{
		// Singleton
		private static FavoritesChangedEvent Event
		{
			get
			{
				// Every access goes through the aggregator rather than a cached field, so all
				// callers hit the single shared instance it holds.
				return FrameworkApplication.EventAggregator.GetEvent<FavoritesChangedEvent>();
			}
		}
		// Ctor hidden to restrict event scope  
		private FavoritesChangedEvent() { }

		/// <summary>
		/// Register an 'action' callback to be invoked when this event is published
		/// </summary>
		/// <param name="action">An instance of <see cref="System.Action{EventArgs}"/> that will be executed 
		/// when the event is appropriately published.</param>
		/// <param name="keepSubscriberAlive">'true' if the publisher des not need to hold a reference to subscriber otherwise 'false' </param>
		/// <returns><see cref="SubscriptionToken"/> object instance</returns>
		public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
		{
			// Passing keepSubscriberAlive true keeps the callback referenced by the event until it
			// is unsubscribed.
			return Event.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribes a previously registered callback from the event 
		/// </summary>
		/// <param name="action">The <see cref="System.Action{EventArgs}"/> callback that was used to subscribe to this event.</param>
		public static void Unsubscribe(Action<EventArgs> action)
		{
			// Removal requires the delegate instance that was registered.
			Event.Unregister(action);
		}

		/// <summary>
		/// Unsubscribes a previously registered callback from the event 
		/// </summary>
		/// <param name="token">A <see cref="SubscriptionToken"/> token that identifies the subscription to remove.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// The token is the way to remove a lambda subscription.
			Event.Unregister(token);
		}

		/// <summary>  
		/// Publish the event, executing the <see cref="System.Action{EventArgs}"/> that were provided 
		/// during registration.  
		/// </summary>  
		internal static void Publish(EventArgs args)
		{
			// Only this assembly raises the event; the arguments carry no item details.
			Event.Broadcast(args);
		}
	}
}
