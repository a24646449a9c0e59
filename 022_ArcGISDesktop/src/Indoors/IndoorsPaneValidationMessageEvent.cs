using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// Class to broadcast and subscribe for message handling with reference to Indoors pane.
	/// </summary>
	public sealed class IndoorsPaneValidationMessageEvent : CompositePresentationEvent<IndoorsPaneValidationMessageEventArgs>
	{
		/// <summary>
		/// Subscribe to this event.
		/// </summary>
		/// <param name="action">bordcast message with message type and text</param>
		public static SubscriptionToken Subscribe(Action<IndoorsPaneValidationMessageEventArgs> action, bool keepSubscriberAlive = false)
		{
			// The event instance is fetched from the application's shared aggregator on every
			// call, so subscribers and publishers meet without holding a reference. With
			// keepSubscriberAlive false the subscription may be dropped once the action's target
			// is collected.
			return
				FrameworkApplication
				.EventAggregator
				.GetEvent<IndoorsPaneValidationMessageEvent>()
				.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribe (based on action).
		/// </summary>
		public static void Unsubscribe(Action<IndoorsPaneValidationMessageEventArgs> action)
		{
			// Removes only the subscription registered with this same delegate; a lambda recreated
			// at the call site will not match.
			FrameworkApplication.EventAggregator.GetEvent<IndoorsPaneValidationMessageEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe (based on token).
		/// </summary>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// Prefer this overload when the subscriber registered an inline lambda and kept the
			// returned token.
			FrameworkApplication.EventAggregator.GetEvent<IndoorsPaneValidationMessageEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish teh message event by sending the object of IndoorsPaneValidationMessageEventArgs.
		/// </summary>
		internal static void Publish(IndoorsPaneValidationMessageEventArgs paneValidationMessageEventArgs)
		{
			// Internal, so only code in this assembly can post messages to the pane while any
			// assembly can subscribe.
			FrameworkApplication.EventAggregator.GetEvent<IndoorsPaneValidationMessageEvent>().Broadcast(paneValidationMessageEventArgs);
		}
	}
}
