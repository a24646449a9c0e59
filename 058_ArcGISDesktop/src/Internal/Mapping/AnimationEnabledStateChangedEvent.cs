using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Event raised when the animation enabled state of a map view / animation frame changes
	/// </summary>
	/// <remarks>The event handler receives an argument of type <see cref="ViewerPaneStateChangedEventArgs"/> containing data
	/// related to this event.</remarks>
	public sealed class AnimationEnabledStateChangedEvent : CompositePresentationEvent<ViewerPaneStateChangedEventArgs>
	{
		/// <summary>
		/// Subscribes a handler to this event.
		/// </summary>
		/// <param name="action">Action to invoke when event is raised.</param>
		/// <param name="keepSubscriberAlive">Flag specifying whether the action should have a hard reference to the subscriber.</param>
		/// <returns>The <see cref="SubscriptionToken"/> to use to unsubscribe later.</returns>
		/// <remarks>An event that will call back on the specified action when the event is raised. When <paramref name="keepSubscriberAlive"/>
		/// is true, a hard reference to the subscriber is maintained, otherwise a weak reference is
		/// maintained. In most cases, the caller should state false to the <paramref name="keepSubscriberAlive"/> parameter, this is 
		/// to allow garbage collection to collect the subscriber.
		/// </remarks>
		public static SubscriptionToken Subscribe(System.Action<ViewerPaneStateChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// With keepSubscriberAlive false, a handler whose target has no other strong reference
			// can be collected and stop receiving the event.
			return FrameworkApplication.EventAggregator.GetEvent<AnimationEnabledStateChangedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribes an action to this event using the delegate.
		/// </summary>
		/// <param name="action">The action to unsubscribe.</param>
		public static void Unsubscribe(System.Action<ViewerPaneStateChangedEventArgs> action)
		{
			// Removes only a subscription whose delegate matches the one given to Subscribe.
			FrameworkApplication.EventAggregator.GetEvent<AnimationEnabledStateChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribes an action to this event using a token.
		/// </summary>
		/// <param name="token">The token from the subscription that is to be canceled.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<AnimationEnabledStateChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the event.
		/// </summary>
		/// <param name="mapViewRangeEventArgs"></param>
		internal static void Publish(ViewerPaneStateChangedEventArgs mapViewRangeEventArgs)
		{
			// Internal, so only this assembly raises the event; every subscriber gets the same
			// argument object.
			FrameworkApplication.EventAggregator.GetEvent<AnimationEnabledStateChangedEvent>().Broadcast(mapViewRangeEventArgs);
		}
	}
}
