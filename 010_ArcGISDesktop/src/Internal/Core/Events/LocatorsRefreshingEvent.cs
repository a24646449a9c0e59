/*
 * Defines two events that go through the framework's event aggregator. Static helpers on each
 * event get that event's instance from the aggregator and register, unregister or broadcast on it,
 * so callers never hold the event object. LocatorFilterEvent carries LocatorFilterEventArgs
 * between subscribers. LocatorsRefreshingEvent carries an empty payload.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Events;
using System;

namespace ArcGIS.Desktop.Internal.Core.Events
{
	/// <summary>
	/// Has no members, so a refresh broadcast is a bare signal and subscribers must fetch any state
	/// they need themselves.
	/// </summary>
	public sealed class LocatorsRefreshingEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Event to share Locator filter state between multiple short candidate providers
	/// </summary>
	public class LocatorFilterEvent : CompositePresentationEvent<LocatorFilterEventArgs>
	{
		/// <summary>
		/// The returned token is what the token overload of Unsubscribe takes to remove this exact
		/// registration.
		/// </summary>
		public static SubscriptionToken Subscribe(Action<LocatorFilterEventArgs> action,
																							bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<LocatorFilterEvent>()
																		.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Must be given the same delegate instance that was subscribed, or nothing is removed.
		/// </summary>
		public static void Unsubscribe(Action<LocatorFilterEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<LocatorFilterEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<LocatorFilterEvent>().Unregister(token);
		}

		/// <summary>
		/// Each subscriber registered on the aggregator's instance receives this same args object.
		/// </summary>
		public static void Publish(LocatorFilterEventArgs updatingPropertiesEventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<LocatorFilterEvent>().Broadcast(updatingPropertiesEventArgs); 

		}
	}

	/// <summary>
	/// Event to tell Locators to refresh content/state
	/// </summary>
	public sealed class LocatorsRefreshingEvent : CompositePresentationEvent<LocatorsRefreshingEventArgs>
	{
		/// <summary>
		/// Works like LocatorFilterEvent.Subscribe, but for refresh signals.
		/// </summary>
		public static SubscriptionToken Subscribe(Action<LocatorsRefreshingEventArgs> action,
																							bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<LocatorsRefreshingEvent>()
																		.Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<LocatorsRefreshingEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<LocatorsRefreshingEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<LocatorsRefreshingEvent>().Unregister(token);
		}

		public static void Publish(LocatorsRefreshingEventArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<LocatorsRefreshingEvent>().Broadcast(args); 

		}
	}
}
