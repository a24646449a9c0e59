/*
 * Declares the framework event signalled when device location logging stops, carrying plain
 * EventArgs; every static helper fetches the event from the application's event aggregator on each
 * call rather than holding a reference.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	public sealed class DeviceLocationLoggingStoppedEvent : CompositePresentationEvent<EventArgs>
	{
		public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<DeviceLocationLoggingStoppedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<EventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<DeviceLocationLoggingStoppedEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<DeviceLocationLoggingStoppedEvent>().Unregister(token);
		}

		/// <summary>
		/// Internal, so only code in this assembly can broadcast the stop signal, while outside
		/// code subscribes and later unsubscribes by delegate or by the returned token.
		/// </summary>
		internal static void Publish(EventArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<DeviceLocationLoggingStoppedEvent>().Broadcast(args);
		}
	}
}
