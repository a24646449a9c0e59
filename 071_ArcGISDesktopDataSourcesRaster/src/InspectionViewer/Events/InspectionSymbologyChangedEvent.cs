/*
 * Signals that inspection symbology changed, with no payload: every broadcast sends
 * EventArgs.Empty through the framework's event aggregator, so handlers learn only that a change
 * happened and must read the current symbology elsewhere.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
	internal sealed class InspectionSymbologyChangedEvent : CompositePresentationEvent<EventArgs>
	{
		public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<InspectionSymbologyChangedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<EventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionSymbologyChangedEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionSymbologyChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Takes no arguments, so there is no null payload to guard against.
		/// </summary>
		public static void Publish()
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionSymbologyChangedEvent>().Broadcast(EventArgs.Empty);
		}
	}
}
