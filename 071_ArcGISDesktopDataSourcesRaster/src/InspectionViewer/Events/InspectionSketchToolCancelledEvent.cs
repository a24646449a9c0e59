/*
 * Signals, with no data, that the inspection sketch tool has been cancelled. All of its members
 * work on one event instance held by the aggregator, so a Publish reaches every handler registered
 * through Subscribe that has not been removed.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionSketchToolCancelledEvent : CompositePresentationEvent<EventArgs>
    {
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionSketchToolCancelledEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionSketchToolCancelledEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionSketchToolCancelledEvent>().Unregister(token);
        }

        /// <summary>
        /// Handlers cannot tell from the EventArgs.Empty they receive which sketch was cancelled or
        /// why.
        /// </summary>
        public static void Publish()
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionSketchToolCancelledEvent>().Broadcast(EventArgs.Empty);
        }
    }
}
