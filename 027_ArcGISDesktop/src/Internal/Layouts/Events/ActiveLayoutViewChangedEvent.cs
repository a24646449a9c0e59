/*
 * Wraps a framework event-aggregator event that carries LayoutViewEventArgs when the active layout
 * view changes. Callers subscribe with an action and get a token back, unsubscribe by action or by
 * token, and only code in this assembly can publish.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts.Events;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
	/// <summary>
	/// An event indicating a switch in the active LayoutView.
	/// </summary>
	public class ActiveLayoutViewChangedEvent : CompositePresentationEvent<LayoutViewEventArgs>
	{
		/// <summary>
		/// Subscribe
		/// </summary>
		public static SubscriptionToken Subscribe(Action<LayoutViewEventArgs> action, bool keepSubscriberAlive = false)
		{
			// keepSubscriberAlive is passed straight to Register and defaults to false.
			return (FrameworkApplication.EventAggregator.GetEvent<ActiveLayoutViewChangedEvent>().Register(action, keepSubscriberAlive));
		}

		/// <summary>
		/// Unsubscribe
		/// </summary>
		public static void Unsubscribe(Action<LayoutViewEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<ActiveLayoutViewChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe
		/// </summary>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<ActiveLayoutViewChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Broadcast sends the args to the actions registered through Subscribe.
		/// </summary>
		internal static void Publish(LayoutViewEventArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<ActiveLayoutViewChangedEvent>().Broadcast(args);
		}
	}
}
