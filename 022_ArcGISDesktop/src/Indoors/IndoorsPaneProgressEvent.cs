using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>The indoors pane's progress: whether its progress bar shows, and the message under it.</summary>
	public class IndoorsPaneProgressEventArgs : EventArgs
	{
		public bool ShowProgressBar { get; set; }

		public string ProgressMessage { get; set; }
	}

	/// <summary>Broadcasts the indoors pane's progress, as IndoorsPaneValidationMessageEvent does its messages.</summary>
	public sealed class IndoorsPaneProgressEvent : CompositePresentationEvent<IndoorsPaneProgressEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsPaneProgressEventArgs> action, bool keepSubscriberAlive = false) =>
			FrameworkApplication.EventAggregator.GetEvent<IndoorsPaneProgressEvent>().Register(action, keepSubscriberAlive);

		public static void Unsubscribe(Action<IndoorsPaneProgressEventArgs> action) =>
			FrameworkApplication.EventAggregator.GetEvent<IndoorsPaneProgressEvent>().Unregister(action);
	}
}
