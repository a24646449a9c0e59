/*
 * Reports a finished user-refined sketch through the framework's event aggregator. The payload
 * pairs the sketch geometry with the id of the inspection image it was drawn on. Publishers build
 * the arguments themselves and pass them to Publish. Subscribers register an action and can later
 * remove it by the same delegate or by the returned token.
 */
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
	internal sealed class InspectionFeatureUserRefinedSketchCompletedEventArgs : EventArgs
	{
		#region Members/Properties
		internal Geometry SketchGeometry { get; private set; }

		internal long InspectionImageId { get; private set; }
		#endregion Members/Properties

		#region Constructors
		/// <summary>
		/// The geometry is stored as given, with no null check, so a subscriber may receive a null
		/// sketch.
		/// </summary>
		internal InspectionFeatureUserRefinedSketchCompletedEventArgs(long inspectionImageId, Geometry sketchGeometry)
		{
			SketchGeometry = sketchGeometry;
			InspectionImageId = inspectionImageId;
		}
		#endregion Constructors
	}

	internal sealed class InspectionFeatureUserRefinedSketchCompletedEvent : CompositePresentationEvent<InspectionFeatureUserRefinedSketchCompletedEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<InspectionFeatureUserRefinedSketchCompletedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureUserRefinedSketchCompletedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<InspectionFeatureUserRefinedSketchCompletedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureUserRefinedSketchCompletedEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureUserRefinedSketchCompletedEvent>().Unregister(token);
		}

		public static void Publish(InspectionFeatureUserRefinedSketchCompletedEventArgs args)
		{
			// A null arguments object is silently dropped.
			if (args == null)
			{
				return;
			}

			FrameworkApplication.EventAggregator.GetEvent<InspectionFeatureUserRefinedSketchCompletedEvent>().Broadcast(args);
		}
	}
}
