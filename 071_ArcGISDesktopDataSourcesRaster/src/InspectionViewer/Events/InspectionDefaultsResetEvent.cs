/*
 * Broadcasts a notification with no data through the application's event aggregator to say that
 * the inspection defaults have been reset. Subscribe registers a handler and returns a token, and
 * either Unsubscribe overload detaches it.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionDefaultsResetEvent : CompositePresentationEvent<EventArgs>
    {
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionDefaultsResetEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionDefaultsResetEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionDefaultsResetEvent>().Unregister(token);
        }

        /// <summary>
        /// Sends EventArgs.Empty, so handlers learn only that a reset happened. They do not learn
        /// which values changed or what the new values are.
        /// </summary>
        public static void Publish()
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionDefaultsResetEvent>().Broadcast(EventArgs.Empty);
        }
    }
}
