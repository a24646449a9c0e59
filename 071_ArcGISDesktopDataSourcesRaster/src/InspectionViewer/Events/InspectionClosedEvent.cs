/*
 * Signals, with no data, that the inspection has been closed. Every call resolves the same event
 * instance held by the aggregator, so a handler registered by Subscribe receives each Publish
 * until it is unsubscribed by delegate or by token.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionClosedEvent : CompositePresentationEvent<EventArgs>
    {
        /// <summary>
        /// When keepSubscriberAlive is false, the aggregator keeps only a weak reference to the
        /// handler. The handler can therefore stop firing once its owner is garbage collected.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionClosedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionClosedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionClosedEvent>().Unregister(token);
        }

        public static void Publish()
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionClosedEvent>().Broadcast(EventArgs.Empty);
        }
    }
}
