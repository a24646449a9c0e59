using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Event raised when SketchCompleted UI Command is complete, either before or after it has completed its task.
	/// </summary>
	public sealed class InternalEditSketchCompletedEvent : CompositePresentationEvent<EventArgs>
	{
		/// <summary>
		/// Looked up on every access, so all static members act on the aggregator's single
		/// instance.
		/// </summary>
		private static InternalEditSketchCompletedEvent Event
			=> FrameworkApplication.EventAggregator.GetEvent<InternalEditSketchCompletedEvent>();

		private InternalEditSketchCompletedEvent() {}

		/// <summary>
		/// Register to subscribe to this event. This method is typically called during initialization of the add-in.
		/// </summary>
		/// <param name="action">The callback to be invoked when this event triggers.</param>
		/// <param name="keepSubscriberAlive">Whether the framework keeps a strong reference to the subscriber.</param>
		public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
		{
			return Event.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unregisters a callback method within the event
		/// </summary>
		/// <param name="action">The callback to unregister</param>
		public static void Unsubscribe(Action<EventArgs> action)
		{
			Event.Unregister(action);
		}

		/// <summary>
		/// Unregisters a callback method (represented by a token) within the event
		/// </summary>
		/// <param name="token">The token to unregister</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			Event.Unregister(token);
		}

		/// <summary>
		/// The args carry no data, so subscribers cannot tell which stage of the command raised the
		/// event.
		/// </summary>
		public static void Publish()
			=> Event.Broadcast(new EventArgs());
	}
}
