/*
 * Tells listeners whether thumbnail generation is running, as one flag sent through the
 * framework's event aggregator. Each Publish call wraps the flag in a new arguments object. The
 * event keeps no state of its own, so a listener that subscribes late gets no value until the next
 * broadcast.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
	internal sealed class InspectionThumbnailGenerationEventArgs : EventArgs
	{
		#region Members
		internal bool IsRunning {  get; private set; }
		#endregion Members

		#region Constructors
		internal InspectionThumbnailGenerationEventArgs(bool isRunning)
		{
			IsRunning = isRunning;
		}
		#endregion Constructors
	}

	internal sealed class InspectionThumbnailGenerationEvent : CompositePresentationEvent<InspectionThumbnailGenerationEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<InspectionThumbnailGenerationEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<InspectionThumbnailGenerationEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<InspectionThumbnailGenerationEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionThumbnailGenerationEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionThumbnailGenerationEvent>().Unregister(token);
		}

		/// <summary>
		/// A bool cannot be null, so every call broadcasts.
		/// </summary>
		public static void Publish(bool isRunning)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionThumbnailGenerationEvent>().Broadcast(new InspectionThumbnailGenerationEventArgs(isRunning));
		}
	}
}
