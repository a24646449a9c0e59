using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Reports.Events
{
	/// <summary>
	/// The ReportDataSourceChangedEvent is published when a report's data source has changed.
	/// </summary>
	public class ReportDataSourceChangedEvent : CompositePresentationEvent<ReportDataSourceChangedEventArgs>
	{
		/// <summary>
		/// Subscribe to the ReportDataSourceChangedEvent
		/// </summary>
		/// <param name="action"></param>
		/// <param name="keepSubscriberAlive"></param>
		/// <returns></returns>
		public static SubscriptionToken Subscribe([NotNull] Action<ReportDataSourceChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Registration goes to the single event instance the application's aggregator holds
			// for this type. Keep the returned token for the token overload of Unsubscribe.
			return FrameworkApplication.EventAggregator.GetEvent<ReportDataSourceChangedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribe from the ReportDataSourceChangedEvent
		/// </summary>
		/// <param name="action"></param>
		public static void Unsubscribe([NotNull] Action<ReportDataSourceChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReportDataSourceChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe from the ReportDataSourceChangedEvent
		/// </summary>
		/// <param name="token"></param>
		public static void Unsubscribe([NotNull] SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReportDataSourceChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the ReportDataSourceChangedEvent
		/// </summary>
		/// <param name="reportDataSourceChangedEventArgs"></param>
		public static void Publish(ReportDataSourceChangedEventArgs reportDataSourceChangedEventArgs)
		{
			// Every subscriber receives the same argument object. DataSource and ReportEventHint
			// have public setters, so a subscriber can alter them for later ones.
			FrameworkApplication.EventAggregator.GetEvent<ReportDataSourceChangedEvent>().Broadcast(reportDataSourceChangedEventArgs);
		}
	}

	/// <summary>
	/// Represents the event arguments for ReportDataSourceChangedEvent.
	/// </summary>
	public class ReportDataSourceChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Leaves every property at its default, so Report and ReportSectionElement stay null.
		/// Their setters are private, so outside code cannot fill them in later.
		/// </summary>
		internal ReportDataSourceChangedEventArgs() { }

		/// <summary>
		/// Only code in this assembly can build these arguments. The section element and data
		/// source are stored as given, including null.
		/// </summary>
		internal ReportDataSourceChangedEventArgs([NotNull] Report report, ReportSectionElement sectionElement,
			ReportDataSource dataSource, ReportEventHint reportEventHint)
		{
			Report = report;
			ReportSectionElement = sectionElement;
			DataSource = dataSource;
			ReportEventHint = reportEventHint;
		}

		/// <summary>
		/// The report that fired the event.
		/// </summary>
		public Report Report { get; private set; }

		/// <summary>
		/// THe section element that fired the event.
		/// </summary>
		public ReportSectionElement ReportSectionElement { get; private set; }

		/// <summary>
		/// The data source used by the report that fired the event.
		/// </summary>
		public ReportDataSource DataSource { get; set; }

		/// <summary>
		/// The type of event that occurred.
		/// </summary>
		public ReportEventHint ReportEventHint { get; set; }
	}
}
