using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Reports.Events
{
	/// <summary>
	/// The ReportPropertyChangedEvent is published when a report's properties have changed.
	/// </summary>
	public class ReportPropertyChangedEvent : CompositePresentationEvent<ReportPropertyChangedEventArgs>
	{
		/// <summary>
		/// Subscribe to the ReportPropertyChangedEvent
		/// </summary>
		/// <param name="action"></param>
		/// <param name="keepSubscriberAlive"></param>
		/// <returns></returns>
		public static SubscriptionToken Subscribe([NotNull] Action<ReportPropertyChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Subscribers to this event receive ReportPropertyChangedEventArgs, not
			// ReportUpdatedEventArgs. The hint carried in the arguments tells which kind of
			// property change occurred. Keep the returned token for the token overload of
			// Unsubscribe.
			return FrameworkApplication.EventAggregator.GetEvent<ReportPropertyChangedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribe from the ReportPropertyChangedEvent
		/// </summary>
		/// <param name="action"></param>
		public static void Unsubscribe([NotNull] Action<ReportPropertyChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReportPropertyChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe from the ReportPropertyChangedEvent
		/// </summary>
		/// <param name="token"></param>
		public static void Unsubscribe([NotNull] SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReportPropertyChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the ReportPropertyChangedEvent
		/// </summary>
		/// <param name="reportPropertyChangedEventArgs"></param>
		public static void Publish(ReportPropertyChangedEventArgs reportPropertyChangedEventArgs)
		{
			// The same argument object reaches every subscriber. Its properties are publicly
			// settable, so a subscriber can change what later subscribers see.
			FrameworkApplication.EventAggregator.GetEvent<ReportPropertyChangedEvent>().Broadcast(reportPropertyChangedEventArgs);
		}
	}

	/// <summary>
	/// Represents the event arguments for report property changed.
	/// </summary>
	public class ReportPropertyChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ArcGIS.Desktop.Reports.Events.ReportPropertyChangedEventArgs" /> class.
		/// </summary>
		/// <param name="report">The report.</param>
		/// <param name="reportEventHint">The report event hint.</param>
		public ReportPropertyChangedEventArgs([NotNull] Report report, ReportEventHint reportEventHint)
		{
			// The report is marked NotNull but is not checked here. Both values remain publicly
			// settable after construction.
			Report = report;
			ReportEventHint = reportEventHint;
		}

		/// <summary>
		/// The report
		/// </summary>
		public Report Report { get; set; }

		/// <summary>
		/// The report event hint
		/// </summary>
		public ReportEventHint ReportEventHint { get; set; }
	}
}
