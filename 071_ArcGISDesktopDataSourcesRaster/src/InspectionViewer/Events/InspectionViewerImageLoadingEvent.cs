/*
 * Broadcasts whether the inspection viewer is loading an image, as one flag sent through the
 * framework's event aggregator. The static helpers fetch this event from the aggregator on each
 * call, so they work from anywhere without a held reference. The token returned by Subscribe is a
 * second way to unsubscribe.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
	internal sealed class InspectionViewerImageLoadingEventArgs : EventArgs
	{
		#region Members
		internal bool IsLoading { get; private set; }
		#endregion Members

		#region Constructors
		internal InspectionViewerImageLoadingEventArgs(bool isLoading)
		{
			IsLoading = isLoading;
		}
		#endregion Constructors
	}

	internal sealed class InspectionViewerImageLoadingEvent : CompositePresentationEvent<InspectionViewerImageLoadingEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<InspectionViewerImageLoadingEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageLoadingEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<InspectionViewerImageLoadingEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageLoadingEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageLoadingEvent>().Unregister(token);
		}

		/// <summary>
		/// The flag is wrapped in a new arguments object per call, and nothing here remembers the
		/// last value.
		/// </summary>
		public static void Publish(bool isLoading)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionViewerImageLoadingEvent>().Broadcast(new InspectionViewerImageLoadingEventArgs(isLoading));
		}
	}
}
