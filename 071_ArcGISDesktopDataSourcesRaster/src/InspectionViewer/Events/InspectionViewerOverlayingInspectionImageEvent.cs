/*
 * Reports whether an inspection image is being overlaid in the viewer, sending an executing flag
 * through the framework's event aggregator. Subscribers register an action, optionally asking for
 * the subscription to keep them alive, and unsubscribe by the same delegate or by the token
 * Subscribe returned. The event holds no state, and each Publish call creates a fresh arguments
 * object.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
	internal sealed class InspectionViewerOverlayingInspectionImageEventArgs : EventArgs
	{
		#region Members
		/// <summary>
		/// Fixed at construction; the private setter stops one handler from changing the flag that
		/// other subscribers see.
		/// </summary>
		internal bool IsExecuting { get; private set; }
		#endregion Members

		#region Constructors
		internal InspectionViewerOverlayingInspectionImageEventArgs(bool isExecuting)
		{
			IsExecuting = isExecuting;
		}
		#endregion Constructors
	}

	internal sealed class InspectionViewerOverlayingInspectionImageEvent : CompositePresentationEvent<InspectionViewerOverlayingInspectionImageEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<InspectionViewerOverlayingInspectionImageEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerOverlayingInspectionImageEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<InspectionViewerOverlayingInspectionImageEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionViewerOverlayingInspectionImageEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionViewerOverlayingInspectionImageEvent>().Unregister(token);
		}

		public static void Publish(bool isExecuting)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionViewerOverlayingInspectionImageEvent>().Broadcast(new InspectionViewerOverlayingInspectionImageEventArgs(isExecuting));
		}
	}
}
