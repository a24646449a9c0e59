/*
 * Static helpers over the framework event aggregator for a data-less notification. Handlers
 * register through Subscribe and are removed by Unsubscribe, and Publish broadcasts to them.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.PropertyPage
{
    /// <summary>
    /// The inspection viewer's settings (the report title among them) were saved.
    /// </summary>
    internal sealed class InspectionViewerSettingsUpdatedEvent : CompositePresentationEvent<EventArgs>
    {
        public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<InspectionViewerSettingsUpdatedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Removal is by the delegate passed to Subscribe, so the same delegate must be given here.
        /// </summary>
        public static void Unsubscribe(Action<EventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerSettingsUpdatedEvent>().Unregister(action);
        }

        /// <summary>
        /// The argument is always EventArgs.Empty, so handlers learn only that saving happened and
        /// must read the settings themselves.
        /// </summary>
        public static void Publish()
        {
            FrameworkApplication.EventAggregator.GetEvent<InspectionViewerSettingsUpdatedEvent>().Broadcast(EventArgs.Empty);
        }
    }
}
