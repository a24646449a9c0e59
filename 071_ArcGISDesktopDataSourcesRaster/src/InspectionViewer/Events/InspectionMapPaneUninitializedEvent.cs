/*
 * Broadcasts, with no data, that the inspection map pane has been uninitialized. Handlers attach
 * through Subscribe and detach by delegate or by token.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class InspectionMapPaneUninitializedEvent : CompositePresentationEvent<EventArgs>
    {
        /// <summary>
        /// Passing true keeps a strong reference to the handler, so the handler stays alive until
        /// it is explicitly unsubscribed.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionMapPaneUninitializedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionMapPaneUninitializedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionMapPaneUninitializedEvent>().Unregister(token);
        }

        public static void Publish()
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionMapPaneUninitializedEvent>().Broadcast(EventArgs.Empty);
        }
    }
}
