using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Reports.Events
{
	/// <summary>
	/// The ReportRemovedEvent is published when a report has been removed.
	/// </summary>
	public class ReportRemovedEvent : CompositePresentationEvent<ReportUpdatedEventArgs>
	{
		/// <summary>
		/// Subscribe to the ReportRemovedEvent
		/// </summary>
		/// <param name="action"></param>
		/// <param name="keepSubscriberAlive"></param>
		/// <returns></returns>
		public static SubscriptionToken Subscribe([NotNull] Action<ReportUpdatedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Registration goes to the single event instance the application's aggregator holds
			// for this type, so all callers share it. Keep the returned token; the token overload
			// of Unsubscribe takes it.
			return FrameworkApplication.EventAggregator.GetEvent<ReportRemovedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribe from the ReportRemovedEvent
		/// </summary>
		/// <param name="action"></param>
		public static void Unsubscribe([NotNull] Action<ReportUpdatedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReportRemovedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe from the ReportRemovedEvent
		/// </summary>
		/// <param name="token"></param>
		public static void Unsubscribe([NotNull] SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReportRemovedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the ReportRemovedEvent
		/// </summary>
		/// <param name="reportUpdatedEventArgs"></param>
		public static void Publish(ReportUpdatedEventArgs reportUpdatedEventArgs)
		{
			// Every subscriber of this event type receives the same argument object, and it is not
			// checked for null here.
			FrameworkApplication.EventAggregator.GetEvent<ReportRemovedEvent>().Broadcast(reportUpdatedEventArgs);
		}
	}
}
