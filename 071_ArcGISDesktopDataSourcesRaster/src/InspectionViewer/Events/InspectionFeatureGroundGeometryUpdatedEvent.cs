/*
 * Sends a geometry in map space to listeners through the framework's event aggregator, wrapped in
 * an arguments object whose value is fixed at construction. The static helpers resolve the
 * aggregator-held event instance on each call. The token returned by Subscribe gives a second way
 * to unsubscribe besides passing the same delegate.
 */
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
	internal sealed class InspectionFeatureGroundGeometryUpdatedEventArgs : EventArgs
	{
		#region Members/Properties
		internal Geometry MapGeometry { get; private set; }
		#endregion Members/Properties

		#region Constructors 
		internal InspectionFeatureGroundGeometryUpdatedEventArgs(Geometry mapGeometry)
		{
			MapGeometry = mapGeometry;
		}
		#endregion Constructors
	}

	internal sealed class InspectionFeatureGroundGeometryUpdatedEvent : CompositePresentationEvent<InspectionFeatureGroundGeometryUpdatedEventArgs>
	{
		/// <summary>
		/// keepSubscriberAlive defaults to false, so by default the subscription is not asked to
		/// keep the subscriber alive.
		/// </summary>
		public static SubscriptionToken Subscribe(Action<InspectionFeatureGroundGeometryUpdatedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureGroundGeometryUpdatedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<InspectionFeatureGroundGeometryUpdatedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureGroundGeometryUpdatedEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureGroundGeometryUpdatedEvent>().Unregister(token);
		}

		public static void Publish(InspectionFeatureGroundGeometryUpdatedEventArgs args)
		{
			// Null arguments are ignored rather than broadcast.
			if (args == null) 
			{ 
				return; 
			}

			FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureGroundGeometryUpdatedEvent>().Broadcast(args);
		}
	}
}
