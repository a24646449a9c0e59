using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
	/// <summary>
	/// Event to notify about ArcGIS Default Product Index with Grid style changed.
	/// </summary>
	internal class ArcGISDefaultProductGridStreetIndexStyleChangedEvents : CompositePresentationEvent<DefaultStyleChangedEventArgs>
	{
		/// <summary>
		/// Subscribe inside the Publisher passing in a delegate method to receive the event notification
		/// </summary>
		/// <param name="action"></param>
		/// <param name="keepSubscriberAlive"></param>
		/// <returns></returns>
		public static SubscriptionToken Subscribe(Action<DefaultStyleChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// By default the subscriber is held weakly; set keepSubscriberAlive true when nothing
			// else keeps the handler's owner alive.
			return (FrameworkApplication.EventAggregator.GetEvent<ArcGISDefaultProductGridStreetIndexStyleChangedEvents>().Register(action, keepSubscriberAlive));
		}

		/// <summary>
		/// Unsubscribe. This unregisters the subscription.
		/// </summary>
		/// <param name="action"></param>
		public static void Unsubscribe(Action<DefaultStyleChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<ArcGISDefaultProductGridStreetIndexStyleChangedEvents>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe. This unregisters the subscription.
		/// </summary>
		/// <param name="token"></param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// Removing by token works for lambdas, which cannot be matched reliably by a new
			// delegate.
			FrameworkApplication.EventAggregator.GetEvent<ArcGISDefaultProductGridStreetIndexStyleChangedEvents>().Unregister(token);
		}

		/// <summary>
		/// Broadcast ArcGIS Default Product Index with Grid style changed event.
		/// </summary>
		/// <param name="defaultStyleChangedEventArgs"></param>
		internal static void Publish(DefaultStyleChangedEventArgs defaultStyleChangedEventArgs)
		{
			// All subscribers receive the same args object, so a handler that changes SymXML
			// changes it for later handlers.
			FrameworkApplication.EventAggregator.GetEvent<ArcGISDefaultProductGridStreetIndexStyleChangedEvents>().Broadcast(defaultStyleChangedEventArgs);
		}
	}
}
