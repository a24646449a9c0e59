/*
 * Notifies subscribers, with no data, that the inspection map pane has closed. Each member fetches
 * the same event instance from the aggregator, so registering, removing and broadcasting all act
 * on one shared subscriber list.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionMapPaneClosedEvent : CompositePresentationEvent<EventArgs>
    {
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionMapPaneClosedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionMapPaneClosedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionMapPaneClosedEvent>().Unregister(token);
        }

        /// <summary>
        /// Every handler that is still registered receives the same EventArgs.Empty instance.
        /// </summary>
        public static void Publish()
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionMapPaneClosedEvent>().Broadcast(EventArgs.Empty);
        }
    }
}
