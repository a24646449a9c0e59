using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	/// <summary>
	/// Base of the geoprocessing events: TEvent names the event, TArgs is what it carries. The one
	/// instance of each event lives in the framework's event aggregator.
	/// </summary>
	public class commonEvent<TEvent, TArgs> : CompositePresentationEvent<TArgs> where TEvent : commonEvent<TEvent, TArgs>
	{
		/// <summary>Registers the callback; keepSubscriberAlive true keeps it referenced until it is unsubscribed.</summary>
		public static SubscriptionToken Subscribe(Action<TArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<TEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<TArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TEvent>().Unregister(token);
		}

		protected static void Publish(TArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<TEvent>().Broadcast(args);
		}
	}
}
