/*
 * Sends a notification with no data through the application's event aggregator to say that the
 * current inspection entry's feature has changed. A handler registered with Subscribe runs on each
 * later Publish until it is removed, either by passing the same delegate or by passing the token
 * Subscribe returned.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class CurrentInspectionEntryFeatureChangedEvent : CompositePresentationEvent<EventArgs>
    {
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            // GetEvent returns the aggregator's single instance of this event type, so all
            // publishers and subscribers share it. When keepSubscriberAlive is false, the
            // aggregator holds the handler only weakly.
            return FrameworkApplication.EventAggregator.GetEvent<CurrentInspectionEntryFeatureChangedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<CurrentInspectionEntryFeatureChangedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<CurrentInspectionEntryFeatureChangedEvent>().Unregister(token);
        }

        public static void Publish()
        {
            FrameworkApplication.EventAggregator.GetEvent<CurrentInspectionEntryFeatureChangedEvent>().Broadcast(EventArgs.Empty);
        }
    }
}
