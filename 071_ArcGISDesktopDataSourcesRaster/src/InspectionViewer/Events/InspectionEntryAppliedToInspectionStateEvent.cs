/*
 * Signals through the application's event aggregator that an inspection entry has been applied to
 * the inspection state. No data travels with the signal, so subscribers must read any details they
 * need from their own shared state.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionEntryAppliedToInspectionStateEvent : CompositePresentationEvent<EventArgs>
    {
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionEntryAppliedToInspectionStateEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionEntryAppliedToInspectionStateEvent>().Unregister(action);
        }

        /// <summary>
        /// Removing by token targets exactly the subscription that Subscribe created. Removing by
        /// delegate needs a delegate equal to the one that was registered.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionEntryAppliedToInspectionStateEvent>().Unregister(token);
        }

        public static void Publish()
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionEntryAppliedToInspectionStateEvent>().Broadcast(EventArgs.Empty);
        }
    }
}
