/*
 * Carries notice that depth maps were computed for a mosaic dataset, as a path plus an optional
 * images state, across the framework's event aggregator. Callers use the static helpers, which
 * look up the aggregator-held instance of this event type on each call. Subscribing, unsubscribing
 * and publishing therefore need no reference to an event object.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
	internal sealed class InspectionDepthMapsComputedEventArgs : EventArgs
	{
		#region Members/Properties
		internal string MosaicDatasetPath { get; private set; }

		internal InspectionImagesState InspectionImagesState { get; private set; }
		#endregion Members/Properties

		#region Constructors
		/// <summary>
		/// The images state defaults to null, so subscribers must handle a path-only notice.
		/// </summary>
		internal InspectionDepthMapsComputedEventArgs(string mosaicDatasetPath, InspectionImagesState imagesState = null)
		{
			MosaicDatasetPath = mosaicDatasetPath;
			InspectionImagesState = imagesState;
		}
		#endregion Constructors
	}

	internal sealed class InspectionDepthMapsComputedEvent : CompositePresentationEvent<InspectionDepthMapsComputedEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<InspectionDepthMapsComputedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<InspectionDepthMapsComputedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<InspectionDepthMapsComputedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionDepthMapsComputedEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionDepthMapsComputedEvent>().Unregister(token);
		}

		public static void Publish(InspectionDepthMapsComputedEventArgs args)
		{
			// Null arguments are dropped here, so subscribers never receive a null payload.
			if (args == null)
			{
				return;
			}

			FrameworkApplication.EventAggregator.GetEvent<InspectionDepthMapsComputedEvent>().Broadcast(args);
		}
	}
}
