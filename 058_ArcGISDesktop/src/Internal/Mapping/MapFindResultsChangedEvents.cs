using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>CompositePresentationEvent provides inter-object loosely-coupled communication services and allows subscribers to receive notification when changes occur.
	/// In turn, publishers provide a view onto events and dispatch notification to clients when an event occurs.
	/// </summary>
	public sealed class MapFindResultsChangedEvents : ArcGIS.Core.Events.CompositePresentationEvent<MapFindResultsEventArgs>
	{
		#region Subscribe -/ Unsubscribe methods
		/// <summary>Subscribes a delegate with parameters to the composite event.
		/// Subscriptions are automatically canceled when the subscriber is garbage collected.
		/// Note that delivery is repeatable if supporting object is alive. The listener will receive notifications as long as the subscriber is alive</summary>
		/// <returns>Returns a subscription token which allow the caller to unsubscribe.</returns>
		/// <param name="action">Delegate to execute with parameters when the event is published.</param>
		/// <param name="keepSubscriberAlive">Flag whether the subscriber should be kept alive by adding a hard reference to it. </param>
		public static ArcGIS.Core.Events.SubscriptionToken Subscribe(System.Action<MapFindResultsEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Every member resolves the event through the same GetEvent call, so subscribing,
			// unsubscribing and publishing all target one event type. Keep the returned token when
			// the action is an inline lambda.
			return FrameworkApplication.EventAggregator.GetEvent<MapFindResultsChangedEvents>().Register(action, keepSubscriberAlive);
		}

		/// <summary>Removes the matching subscriber from the list.</summary>
		/// <param name="action">Delegate to remove from the composite event.</param>
		public static void Unsubscribe(System.Action<MapFindResultsEventArgs> action)
		{
			// Removes only a subscription whose delegate matches this one; a lambda written again
			// elsewhere is a new delegate.
			FrameworkApplication.EventAggregator.GetEvent<MapFindResultsChangedEvents>().Unregister(action);
		}

		/// <summary>Removes the matching subscriber from the list.</summary>
		/// <param name="token">The subscription token.</param>
		public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
		{
			// Needs only the token from Subscribe, not the original delegate.
			FrameworkApplication.EventAggregator.GetEvent<MapFindResultsChangedEvents>()
				.Unregister(token);
		}
		#endregion

		#region Publish 
		// publish - gets the event and broadcasts it (all those listening to it will get the update)
		internal static void Publish(MapFindResultsEventArgs mapFindResultsEventArgs)
		{
			// Internal, so only this assembly can raise the event.
			FrameworkApplication.EventAggregator.GetEvent<MapFindResultsChangedEvents>().Broadcast(mapFindResultsEventArgs);
		}
		#endregion
	}
}
