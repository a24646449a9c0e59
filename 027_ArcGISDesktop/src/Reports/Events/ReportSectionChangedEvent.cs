using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Reports.Events
{
	/// <summary>
	/// The ReportSectionChangedEvent is published when a section has been moved, added or deleted from a report.
	/// </summary>
	public class ReportSectionChangedEvent : CompositePresentationEvent<ReportSectionChangedEventArgs>
	{
		/// <summary>
		/// Subscribe to the ReportSectionChangedEvent
		/// </summary>
		/// <param name="action"></param>
		/// <param name="keepSubscriberAlive"></param>
		/// <returns></returns>
		public static SubscriptionToken Subscribe([NotNull] Action<ReportSectionChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Registration goes to the single event instance the application's aggregator holds
			// for this type. Keep the returned token for the token overload of Unsubscribe.
			return FrameworkApplication.EventAggregator.GetEvent<ReportSectionChangedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribe from the ReportSectionChangedEvent
		/// </summary>
		/// <param name="action"></param>
		public static void Unsubscribe([NotNull] Action<ReportSectionChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReportSectionChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe from the ReportSectionChangedEvent
		/// </summary>
		/// <param name="token"></param>
		public static void Unsubscribe([NotNull] SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReportSectionChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the ReportSectionChangedEvent
		/// </summary>
		/// <param name="ReportSectionMovedEventArgs"></param>
		public static void Publish(ReportSectionChangedEventArgs ReportSectionMovedEventArgs)
		{
			// The parameter name says moved, but the same event covers added and deleted sections
			// too. Read ReportEventHint to tell which change occurred.
			FrameworkApplication.EventAggregator.GetEvent<ReportSectionChangedEvent>().Broadcast(ReportSectionMovedEventArgs);
		}
	}

	/// <summary>
	/// Represents the event arguments for section changed.
	/// </summary>
	public class ReportSectionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Leaves every property at its default, so Report and ReportSectionElement stay null.
		/// Their setters are private.
		/// </summary>
		internal ReportSectionChangedEventArgs() { }

		/// <summary>
		/// Only code in this assembly can build these arguments. The section element and element
		/// name are stored unchecked and may be null.
		/// </summary>
		internal ReportSectionChangedEventArgs([NotNull] Report report, ReportSectionElement reportSectionElement, string elementName, ReportEventHint reportEventHint)
		{
			Report = report;
			ReportSectionElement = reportSectionElement;
			ElementName = elementName;
			ReportEventHint = reportEventHint;
		}

		/// <summary>
		/// The report that fired the event.
		/// </summary>
		public Report Report { get; private set; }

		/// <summary>
		///  The ReportSectionElement that fired the event.
		/// </summary>
		public ReportSectionElement ReportSectionElement { get; private set; }

		/// <summary>
		/// The name of the section element that fired the event.
		/// </summary>
		public string ElementName { get; set; }

		/// <summary>
		/// The type of event that occurred
		/// </summary>
		public ReportEventHint ReportEventHint { get; set; }
	}
}
