/*
 * Notifies listeners that an inspection feature changed, sending the feature itself through the
 * framework's event aggregator. Unlike the events that take a prepared arguments object, Publish
 * here builds the wrapper itself, so callers pass only the feature.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
	internal sealed class InspectionFeatureUpdatedEventArgs : EventArgs
	{
		#region Members/Properties
		/// <summary>
		/// Set only by the constructor; the private setter stops a subscriber from swapping the
		/// feature on arguments shared with other subscribers.
		/// </summary>
		internal InspectionFeature UpdatedInspectionFeature { get; private set; }
		#endregion Members/Properties

		#region Constructors
		internal InspectionFeatureUpdatedEventArgs(InspectionFeature updatedInspectionFeature)
		{
			UpdatedInspectionFeature = updatedInspectionFeature;
		}
		#endregion Constructors
	}

	internal sealed class InspectionFeatureUpdatedEvent : CompositePresentationEvent<InspectionFeatureUpdatedEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<InspectionFeatureUpdatedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureUpdatedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<InspectionFeatureUpdatedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureUpdatedEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureUpdatedEvent>().Unregister(token);
		}

		/// <summary>
		/// There is no null check, so a null feature is still broadcast inside arguments whose
		/// feature is null, and handlers should test it.
		/// </summary>
		public static void Publish(InspectionFeature inspectionFeature)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureUpdatedEvent>().Broadcast(new InspectionFeatureUpdatedEventArgs(inspectionFeature));
		}
	}
}
