using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.FullMotionVideo.Events
{
	/// <summary>
	/// Announces a change in which video pane is active, with both the incoming and the outgoing
	/// pane.
	/// </summary>
	internal sealed class ActiveVideoPaneChangedEvent : CompositePresentationEvent<ActiveVideoPaneChangedEventArgs>
	{
		/// <summary>
		/// Registers an <see cref="Action" /> to receive <see cref="ActiveVideoPaneChangedEventArgs" />.
		/// </summary>
		/// <param name="action">The <see cref="ActiveVideoPaneChangedEventArgs" />.</param>
		/// <param name="keepSubscriberAlive">
		/// Boolean indicating if the subscriber should be kept alive.
		/// </param>
		/// <returns>A SubscriptionToken allowing later removal of the subscription.</returns>
		public static SubscriptionToken Subscribe(Action<ActiveVideoPaneChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<ActiveVideoPaneChangedEvent>()
				.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribes a specified action from being invoked.
		/// </summary>
		/// <param name="action">The <see cref="ActiveVideoPaneChangedEventArgs" />.</param>
		public static void Unsubscribe(Action<ActiveVideoPaneChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<ActiveVideoPaneChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribes using the specified token.
		/// </summary>
		/// <param name="token">The token from when the subscription was registered.</param>
		public new static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<ActiveVideoPaneChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Invokes the specified <see cref="ActiveVideoPaneChangedEventArgs" />.
		/// </summary>
		/// <param name="activeVideoPaneEventArgs">The <see cref="ActiveVideoPaneChangedEventArgs" />.</param>
		internal static void Publish(ActiveVideoPaneChangedEventArgs activeVideoPaneEventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<ActiveVideoPaneChangedEvent>().Broadcast(activeVideoPaneEventArgs);
		}
	}

	/// <summary>
	/// EventArgs for ActiveVideoPaneChangedEvent
	/// </summary>
	/// <seealso cref="System.EventArgs" />
	internal class ActiveVideoPaneChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Either pane may be null, for example when no pane was active before or none is active
		/// after.
		/// </summary>
		public ActiveVideoPaneChangedEventArgs(VideoPaneViewModel incoming, VideoPaneViewModel outgoing)
		{
			IncomingVideoPane = incoming;
			OutgoingVideoPane = outgoing;
		}

		public VideoPaneViewModel IncomingVideoPane { get; private set; }

		public VideoPaneViewModel OutgoingVideoPane { get; private set; }
	}
}
